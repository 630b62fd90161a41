/*
 * Pads a single-digit library id to two digits, so "7" becomes "07"; any other id, such as "10" or
 * "007", comes back unchanged.
 */
namespace SelroLin.Application.Extensions;

internal static class LibraryExtensions
{
    private static string[][] fromToCollection = new string[][]
    {
        new string[] {"0", "00"},
        new string[] {"1", "01"},
        new string[] {"2", "02"},
        new string[] {"3", "03"},
        new string[] {"4", "04"},
        new string[] {"5", "05"},
        new string[] {"6", "06"},
        new string[] {"7", "07"},
        new string[] {"8", "08"},
        new string[] {"9", "09"}
    };

    public static string FixLibraryId(this string libraryId)
    {
        foreach (var arr in fromToCollection)
        {
            // Exact ordinal match, so " 7" with a space is not padded.
            if (libraryId.Equals(arr[0]))
            {
                return arr[1];
            }
        }

        return libraryId;
    }
}
