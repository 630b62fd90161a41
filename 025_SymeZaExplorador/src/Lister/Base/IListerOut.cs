namespace SymeZa.Explorador.Lister.Base
{
	/// <summary>
	/// Where a lister writes: the program that lists hands one in. Each BeginBlock opens a block
	/// inside the current one and EndBlock closes it; SendData writes one value of the current
	/// block (a group, an item, an index entry, as the lister sends it).
	/// </summary>
	public interface IListerOut
	{
		void BeginBlock();

		void SendData(object value);

		void EndBlock();
	}
}
