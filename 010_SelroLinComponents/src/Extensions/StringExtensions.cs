/*
 * String helpers: a file-name check against a regex character class, and a numeric, dot-separated
 * version comparison used by ComparerVersion and by publication selection.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelroLin.Components.Extensions
{
    public static class StringExtensions
    {
        public static bool ExistInvalidCharacters(this string fileName, string pattern)
        {
            // The pattern is placed inside a character class, so the result is true when the name
            // contains none of its characters or when it starts with a dot.
            var regexMatch = Regex.IsMatch(fileName, "([" + pattern + "]+)");
            if (!regexMatch)
                return true;

            if (fileName.StartsWith("."))
                return true;

            return false;
        }

        public static int CompareVersion(this string version, string versionToCompare)
        {
            var aux = new int[] { };
            try
            {
                // Any parse failure, a null string included, turns the whole version into [0].
                aux = version.Split('.').Select(v => int.Parse(v)).ToArray();
            }
            catch
            {
                aux = new int[] { 0 };
            }

            var aux2 = new int[] { };
            try
            {
                aux2 = versionToCompare.Split('.').Select(v => int.Parse(v)).ToArray();
            }
            catch
            {
                aux2 = new int[] { 0 };
            }

            int len = aux.Length;
            if (len < aux2.Length)
                len = aux2.Length;

            for (int i = 0; i < len; i++)
            {
                // With equal leading parts the shorter version is smaller: "1.2" against "1.2.0"
                // returns -1 at the third part.
                if (i >= aux.Length)
                    return -1;

                if (i >= aux2.Length)
                    return 1;

                if (aux[i] > aux2[i])
                    return 1;

                if (aux[i] < aux2[i])
                    return -1;
            }

            return 0;
        }
    }
}
