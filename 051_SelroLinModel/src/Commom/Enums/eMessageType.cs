/*
 * Three message kinds; Error is the zero value and so the default.
 */
namespace SelroLin.Model.Commom.Enums

{

    public enum eMessageType

    {

        Error, Success, Alert

    }

}
