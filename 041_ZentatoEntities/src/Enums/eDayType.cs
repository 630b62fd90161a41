namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Kinds of calendar day as Date stores them.
    /// </summary>
    public enum eDayType
    {
    }
}
