/*
 * Five folder kinds; values follow declaration order from zero.
 */
namespace Symeza.Installer
{
	public enum eFolderType
	{
		Common,
		Installer,
		Program,
		BINARIO,
		ARQUIVO,
	}
}
