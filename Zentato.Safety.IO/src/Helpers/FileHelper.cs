using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Zentato.Safety.IO.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// Up to total files drawn at random, each once; all of them when there are no more than
        /// total, and null for null.
        /// </summary>
        public static IEnumerable<FileInfo> GetRandomFiles(IEnumerable<FileInfo> files, int total)
        {
            if (files == null)
            {
                return null;
            }

            var random = new Random();
            return files.OrderBy(f => random.Next()).Take(total).ToList();
        }
    }
}
