/*
 * Normalizes a single-digit library id to two digits with a leading zero.
 */
using System;

namespace SelroLin.Components.Helpers
{
    public static class LibraryIdFix
    {
        static string[][] fromToCollection = new string[][]
        {
            new string[] { "0", "00" },
            new string[] { "1", "01" },
            new string[] { "2", "02" },
            new string[] { "3", "03" },
            new string[] { "4", "04" },
            new string[] { "5", "05" },
            new string[] { "6", "06" },
            new string[] { "7", "07" },
            new string[] { "8", "08" },
            new string[] { "9", "09" }
        };

        /// <summary>
        /// Matches ordinally against the table: "7" becomes "07", while "12" or "007" come back
        /// unchanged. A null fromKey throws NullReferenceException from Equals.
        /// </summary>
        public static string ToKey(string fromKey)
        {
            foreach (var item in fromToCollection)
            {
                if (fromKey.Equals(item[0]))
                {
                    return item[1];
                }
            }

            return fromKey;
        }
    }
}
