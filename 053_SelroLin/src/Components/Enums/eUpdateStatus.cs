/*
 * Update state of an item: Updated 0, Outdated 1, New 2.
 */
namespace SelroLin.Components.Enums
{
    public enum eUpdateStatus
    {
        Updated = 0,
        Outdated = 1,
        New = 2
    }
}
