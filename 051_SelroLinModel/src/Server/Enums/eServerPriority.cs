/*
 * High is 1 and Low is 3, so ascending order puts High first.
 */
namespace SelroLin.Model.Server.Enums

{
    public enum eServerPriority

    {

        High = 1,

        Medium = 2,

        Low = 3,

    }

}
