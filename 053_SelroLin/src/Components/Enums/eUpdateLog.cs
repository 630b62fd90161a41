/*
 * Log stages of an update, numbered 0 to 3 from Start to Closed.
 */
namespace SelroLin.Components.Enums
{
    public enum eUpdateLog
    {
        Start = 0,
        Download = 1,
        Finish = 2,
        Closed = 3
    }
}
