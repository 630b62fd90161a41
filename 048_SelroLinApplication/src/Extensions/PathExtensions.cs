namespace SelroLin.Application.Extensions;

public static class PathExtensions
{
    /// <summary>
    ///     Get temporari path based on library id
    /// </summary>
    /// <param name="libraryId"></param>
    /// <returns>Temporari path</returns>
    public static string GetTempPath(this string libraryId)
    {
        // Builds a temp folder for each library, for example id "07" gives "%TEMP%\pu_07".
        return Path.Combine(Path.GetTempPath(), $"pu_{libraryId}");
    }

    /// <summary>
    ///     Combine url with 3 path
    /// </summary>
    /// <param name="path1"></param>
    /// <param name="path2"></param>
    /// <param name="path3"></param>
    /// <returns>Url formated</returns>
    public static string CombineUrl(string path1, string path2, string path3)
    {
        // Removes one slash at each end of every part before joining, for example "a/", "/b", "c"
        // gives "a/b/c"; an absolute first path ("/tmp/x") keeps its root.
        path1 = path1.StartsWith("/") ? "/" + FixPathString(path1) : FixPathString(path1);
        path2 = FixPathString(path2);
        path3 = FixPathString(path3);

        var url = string.Format("{0}/{1}/{2}", path1, path2, path3);

        // Removes the trailing slash left when path3 is empty, for example "a", "b", "" gives
        // "a/b".
        if (url.EndsWith("/"))
        {
            url = url.Remove(url.Length - 1);
        }

        return url;
    }

    /// <summary>
    ///     Fix string path for file
    /// </summary>
    /// <param name="path"></param>
    /// <returns>String path</returns>
    private static string FixPathString(string path)
    {
        // Only one slash is removed at each end, so "//x" becomes "/x".
        if (path.EndsWith("/"))
        {
            path = path.Remove(path.Length - 1);
        }

        if (path.StartsWith("/"))
        {
            path = path.Remove(0, 1);
        }

        return path;
    }
}
