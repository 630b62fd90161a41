using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Zentato.Safety.IO.Extensions
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// The files of the folder and of all its subfolders whose names end with one of the
        /// extensions, ignoring case; null when the folder does not exist.
        /// </summary>
        public static IEnumerable<FileInfo> GetFilesByExtensions(this DirectoryInfo directory, params string[] extensions)
        {
            if (!directory.Exists)
            {
                return null;
            }

            return directory.GetFiles("*", SearchOption.AllDirectories)
                .Where(f => extensions.Any(e => f.Name.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }
    }
}
