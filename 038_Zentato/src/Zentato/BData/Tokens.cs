namespace Zentato.BData
{
    /// <summary>
    /// The one-byte markers of the format. Unknown is 0 and sorts below every real token, which
    /// TokenReader relies on to tell a cached token from none.
    /// </summary>
    public enum Tokens : byte
    {
        Unknown = 0,
        Null = 1,
        Dictionary = 2,
        False = 3,
        True = 4,
        Byte = 5,
        Int16 = 6,
        Int32 = 7,
        Int64 = 8,
        Float = 9,
        Double = 10,
        ShortString = 11,
        String = 12,
        Char = 13,
        Zero = 14,
        End = 15,
        ShortArray = 16,
        Array = 17,
        ShortObject = 18,
        Object = 19,
        Entry = 20,
        ShortEntry = 21
    }
}
