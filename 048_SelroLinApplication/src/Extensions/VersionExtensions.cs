/*
 * Compares dotted version strings part by part as integers, so "1.10" is greater than "1.9";
 * returns 1, -1 or 0.
 */
namespace SelroLin.Application.Extensions;

internal static class VersionExtensions
{
    /// <summary>
    ///     Compare version
    /// </summary>
    /// <param name="version"></param>
    /// <param name="versionToCompare"></param>
    /// <returns>If the version is greater then 1, if it is smaller -1, if it equal 0</returns>
    public static int CompareVersion(this string version, string versionToCompare)
    {
        int[] curVersions;
        int[] newVersions;
        int longestSize, i;

        try
        {
            curVersions = version.Split('.').Select(v => int.Parse(v)).ToArray();
        }
        catch
        {
            // Any unparsable or overflowing part, or a null string, makes the whole version count
            // as a single 0.
            curVersions = new int[1];
        }

        try
        {
            newVersions = versionToCompare.Split('.').Select(v => int.Parse(v)).ToArray();
        }
        catch
        {
            newVersions = new int[1]; ;
        }

        longestSize = curVersions.Length;

        if (longestSize < newVersions.Length)
        {
            longestSize = newVersions.Length;
        }

        // When one version runs out first the longer one wins, even with trailing zeros: "1.0"
        // against "1" returns 1.
        for (i = 0; i < longestSize; i++)
        {
            if (i >= curVersions.Length) { return -1; }
            if (i >= newVersions.Length) { return 1; }
            if (curVersions[i] > newVersions[i]) { return 1; }
            if (curVersions[i] < newVersions[i]) { return -1; }
        }

        return 0;
    }
}
