/*
 * String helpers for slash-separated paths and URLs. They turn backslashes into forward slashes
 * where they split or compare, and join parts with a single slash between them. Every CombineUrl
 * overload trims at most one slash at each end of each part, and only the first part keeps a
 * leading slash.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelroLin.Components.Helpers
{
    public static class PathHelper
    {
        /// <summary>
        /// Splits on '/' after converting backslashes and returns the last non-empty segment, so
        /// "C:\media\pack\" gives "pack". First throws InvalidOperationException when there is no
        /// such segment, as for "" or "/".
        /// </summary>
        public static string GetLastPath(string folderPath)
        {
            return folderPath.Replace(@"\", "/").Split(new char[] { '/' }).AsEnumerable().Reverse().ToArray().Where(a => !String.IsNullOrEmpty(a)).First();
        }

        /// <summary>
        /// Mirrors GetLastPath but takes the first non-empty segment, so "/media/pack" gives
        /// "media". It throws the same exception on input with no segment.
        /// </summary>
        public static string GetFirstPath(string folderPath)
        {
            return folderPath.Replace(@"\", "/").Split(new char[] { '/' }).ToArray().Where(a => !String.IsNullOrEmpty(a)).First();
        }

        /// <summary>
        /// Replace removes every occurrence of the normalized base, not only a leading one.
        /// Example: base "C:\m" and full "C:\m\x\y.txt" give "x/y.txt". The result always uses
        /// forward slashes.
        /// </summary>
        public static string GetRelativePath(string basePath, string fullPath)
        {
            var relative = fullPath.Replace(@"\", "/").Replace(basePath.Replace(@"\", "/"), "");
            if (relative.StartsWith("/"))
            {
                relative = relative.Remove(0, 1);
            }

            return relative;
        }

        /// <summary>
        /// Each part loses at most one leading and one trailing slash: "a/", "/b" gives "a/b", but
        /// "a//" keeps one slash. The first part keeps its leading slash, so that an absolute path
        /// ("/tmp/media") stays one. A null part throws, and an empty array throws from Aggregate.
        /// </summary>
        public static string CombineUrl(params string[] paths)
        {
            var fixedPathList = new List<string>();

            foreach (var path in paths)
            {
                var pathToAdd = path;

                if (pathToAdd.EndsWith("/"))
                {
                    pathToAdd = pathToAdd.Remove(pathToAdd.Length - 1);
                }

                if (pathToAdd.StartsWith("/") && fixedPathList.Count > 0)
                {
                    pathToAdd = pathToAdd.Remove(0, 1);
                }

                fixedPathList.Add(pathToAdd);
            }

            // Aggregate joins neighbouring parts with '/'. The final trim handles a last part that
            // was empty or just "/", so ("a", "") gives "a".
            var combinedPath = fixedPathList.Aggregate((i, j) => String.Format("{0}/{1}", i, j));
            if (combinedPath.EndsWith("/"))
            {
                combinedPath = combinedPath.Remove(combinedPath.Length - 1);
            }

            return combinedPath;
        }

        public static string CombineUrl(string path1, string path2)
        {
            path1 = FixPathString(path1, true);
            path2 = FixPathString(path2);

            var combinedPath = String.Format("{0}/{1}", path1, path2);
            if (combinedPath.EndsWith("/"))
            {
                combinedPath = combinedPath.Remove(combinedPath.Length - 1);
            }

            return combinedPath;
        }

        public static string CombineUrl(string path1, string path2, string path3)
        {
            path1 = FixPathString(path1, true);
            path2 = FixPathString(path2);
            path3 = FixPathString(path3);

            var combinedPath = String.Format("{0}/{1}/{2}", path1, path2, path3);
            if (combinedPath.EndsWith("/"))
            {
                combinedPath = combinedPath.Remove(combinedPath.Length - 1);
            }

            return combinedPath;
        }

        public static string CombineUrl(string path1, string path2, string path3, string path4)
        {
            path1 = FixPathString(path1, true);
            path2 = FixPathString(path2);
            path3 = FixPathString(path3);
            path4 = FixPathString(path4);

            var combinedPath = String.Format("{0}/{1}/{2}/{3}", path1, path2, path3, path4);
            if (combinedPath.EndsWith("/"))
            {
                combinedPath = combinedPath.Remove(combinedPath.Length - 1);
            }

            return combinedPath;
        }

        /// <summary>
        /// Only one slash is trimmed from each end, so the fixed-arity overloads match the params
        /// version; the first part keeps its leading slash.
        /// </summary>
        private static string FixPathString(string path, bool first = false)
        {
            if (path.EndsWith("/"))
            {
                path = path.Remove(path.Length - 1);
            }

            if (path.StartsWith("/") && !first)
            {
                path = path.Remove(0, 1);
            }

            return path;
        }
    }
}
