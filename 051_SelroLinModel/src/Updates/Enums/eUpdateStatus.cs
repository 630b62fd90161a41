/*
 * Update states; Updated is 0, which is the default of ComponentStatus.Status.
 */
namespace SelroLin.Model.Updates.Enums

{
    public enum eUpdateStatus

    {

        Updated,

        Outdated,

        New

    }

}
