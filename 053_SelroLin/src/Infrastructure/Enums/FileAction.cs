/*
 * Internal enum: Overwriten is 0 and Added is 1.
 */
namespace SelroLin.Infrastructure.Enums
{
    enum FileAction
    {
        Overwriten,
        Added
    }
}
