namespace Prilavel.RubyMath.Expressions.Context
{
	/// <summary>
	/// A write of a variable.
	/// </summary>
	public interface ISet
	{
		string Identifier { get; }
	}

	/// <summary>
	/// A read of a variable.
	/// </summary>
	public interface IGet
	{
		string Identifier { get; }
	}
}
