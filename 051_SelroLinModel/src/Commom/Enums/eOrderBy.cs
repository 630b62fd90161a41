/*
 * Sort keys; Status is value 0, so an unset eOrderBy means Status.
 */
namespace SelroLin.Model.Commom.Enums

{

    public enum eOrderBy

    {

        Status,

        Name,

        InstallationDate

    }

}
