/*
 * Nine file kinds; Zip, not Unknow, is the default zero value.
 */
namespace SelroLin.Components.Enums
{
    public enum eFileExtensions
    {
        Zip,
        Dll,
        Resources,
        Exe,
        Gz,
        Packages,
        Config,
        Xct,
        Unknow
    }
}
