/*
 * Contract for a stored hash record checked against a base folder.
 */
namespace SymeZa.MD5
{
	public interface IRegistroMD5
	{
		bool EstaOK(string pastaBase);
	}
}
