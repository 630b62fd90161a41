/*
 * Day classification, numbered implicitly: Holiday 0, Weekend 1, BusinessDay 2.
 */
namespace Zentato.Publisher.Model.Date.Enums
{
    public enum eDayType
    {
        Holiday,

        Weekend,

        BusinessDay
    }
}
