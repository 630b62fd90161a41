/*
 * Recursive helpers on DirectoryInfo. One gathers the full paths of files and folders, at every
 * depth, whose names fail an ExistInvalidCharacters check. The other two walk subfolders and
 * delete either everything in them or only the files with a given name. All three recurse into
 * each subdirectory before returning.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace SelroLin.Components.Extensions
{
    public static class DirectoryInfoExtensions
    {
        /// <summary>
        /// Works depth-first: the folder's own files come first, then each subfolder's path (when
        /// it qualifies) followed by everything found inside it. A name is added when
        /// ExistInvalidCharacters returns false. A PathTooLongException raised at any depth is
        /// rethrown with this folder's path. Each level wraps the exception again, so the outermost
        /// message names the top folder.
        /// </summary>
        public static IEnumerable<string> GetInvalidFilesInDirectory(this DirectoryInfo dir, string pattern)
        {
            var list = new List<string>();

            try
            {
                var files = dir.GetFiles();
                foreach (var file in files)
                {
                    if (!file.Name.ExistInvalidCharacters(pattern))
                    {
                        list.Add(file.FullName);
                    }
                }

                var directories = dir.GetDirectories();
                foreach (var d in directories)
                {
                    if (!d.Name.ExistInvalidCharacters(pattern))
                    {
                        list.Add(d.FullName);
                    }

                    list.AddRange(GetInvalidFilesInDirectory(d, pattern));
                }
            }
            catch (PathTooLongException exc)
            {
                throw new PathTooLongException("Caminho muito extenso: " + dir.FullName, exc);
            }

            return list.AsEnumerable();
        }

        /// <summary>
        /// Removes every subfolder with all its contents, deepest first, but leaves the folder
        /// itself and the files sitting directly in it. Delete failures are swallowed. A folder
        /// still holding a file that could not be deleted stays on disk, because its own Delete
        /// throws and that error is ignored too.
        /// </summary>
        public static void DeleteAll(this DirectoryInfo directory)
        {
            if (directory == null)
            {
                return;
            }

            foreach (var dir in directory.GetDirectories())
            {
                foreach (var file in dir.GetFiles())
                {
                    file.IsReadOnly = false;
                    try
                    {
                        file.Delete();
                    }
                    catch { }
                }

                DeleteAll(dir);

                try
                {
                    dir.Delete();
                }
                catch { }
            }
        }

        /// <summary>
        /// Deletes files whose name equals fileName exactly (ordinal, case-sensitive) in every
        /// subfolder at any depth. Files directly in this folder are not checked. Unlike DeleteAll,
        /// a failing delete throws to the caller.
        /// </summary>
        public static void DeleteFile(this DirectoryInfo directory, string fileName)
        {
            if (directory == null)
            {
                return;
            }

            foreach (var dir in directory.GetDirectories())
            {
                foreach (var file in dir.GetFiles())
                {
                    if (file.Name.Equals(fileName))
                    {
                        file.IsReadOnly = false;
                        file.Delete();
                    }
                }

                DeleteFile(dir, fileName);
            }
        }
    }
}
