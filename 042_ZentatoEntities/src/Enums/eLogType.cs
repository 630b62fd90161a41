namespace Zentato.Entities.Enums
{
    /// <summary>
    /// Enumerador que representa o tipo do log do Zentato.
    /// </summary>
    public enum eLogType
    {
        /// <summary>
        /// These numbers must equal the LogTypeId rows in LogTypes for the conversion to work.
        /// </summary>
        Information = 1,
        Error = 2
    }
}
