/*
 * Keeps one process-wide record of invalid files in a text file under the temp folder. The first
 * GetInstance(componentName) call fixes the path, and later calls return that same instance. Save
 * rewrites the file with one full path per line. Count and IsEmpty then read it back and throw if
 * it does not exist yet.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Zentato.Publication.Helpers
{
    public class InvalidFilesLogHelper
    {
        /// <summary>
        /// Shared by both GetInstance overloads and created only once.
        /// </summary>
        private static InvalidFilesLogHelper _instance;

        /// <summary>
        /// Only the first call's componentName is used; after that, a different name still returns
        /// the instance built for the first one.
        /// </summary>
        public static InvalidFilesLogHelper GetInstance(string componentName)
        {
            if (_instance == null)
            {
                _instance = new InvalidFilesLogHelper(componentName);
            }
            return _instance;
        }

        /// <summary>
        /// Throws until the overload taking a component name has created the instance.
        /// </summary>
        public static InvalidFilesLogHelper GetInstance()
        {
            if (_instance == null)
            {
                throw new InvalidOperationException("InvalidFilesLogHelper not created - use GetInstance(componentName)");
            }
            return _instance;
        }

        private InvalidFilesLogHelper(string componentName)
        {
            if (componentName == null)
            {
                throw new ArgumentException("componentName cannot be null.");
            }

            // For example, component "Core" gives the "Publisher\Validator\Core" folder inside the
            // user's temp path, which is created if missing.
            string directory = Path.Combine(Path.GetTempPath(), "Publisher", "Validator", componentName);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
            InvalidFilesPath = Path.Combine(directory, "InvalidFiles.txt");
        }

        /// <summary>
        /// The setter can point later Save, Count and IsEmpty calls at another file.
        /// </summary>
        public string InvalidFilesPath { get; set; }

        public void Save(List<FileInfo> invalidFiles)
        {
            if (invalidFiles == null)
            {
                throw new ArgumentException("invalidFiles cannot be null.");
            }

            try
            {
                // With append set to false, each save replaces the file's earlier content, and an
                // empty list leaves an empty file.
                using (StreamWriter file = new StreamWriter(InvalidFilesPath, false))
                {
                    foreach (FileInfo invalidFile in invalidFiles)
                    {
                        file.WriteLine(invalidFile.FullName);
                    }
                }
            }
            catch (Exception exception)
            {
                // Write errors are rethrown with the file path, keeping the original as the inner
                // exception.
                throw new Exception(string.Format("Error to write file {0}", InvalidFilesPath), exception);
            }
        }

        /// <summary>
        /// Counts lines, so three saved paths give 3. A missing file throws instead of returning
        /// zero.
        /// </summary>
        public int Count()
        {
            int totalItems;
            if (File.Exists(InvalidFilesPath))
            {
                try
                {
                    totalItems = 0;
                    using (StreamReader reader = File.OpenText(InvalidFilesPath))
                    {
                        while (reader.ReadLine() != null)
                        {
                            totalItems++;
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw new Exception(string.Format("Error to read file {0}", InvalidFilesPath), exception);
                }
            }
            else
            {
                throw new Exception(string.Format("The file {0} was not found", InvalidFilesPath));
            }

            return totalItems;
        }

        /// <summary>
        /// Reports whether the file has no content at all, by checking if a first character exists.
        /// A missing file throws instead of counting as empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (File.Exists(InvalidFilesPath))
            {
                try
                {
                    using (StreamReader reader = new StreamReader(InvalidFilesPath))
                    {
                        if (reader == null || reader.Peek() == -1)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception exception)
                {
                    throw new Exception(string.Format("Error to read file {0}", InvalidFilesPath), exception);
                }
            }
            else
            {
                throw new Exception(string.Format("The file {0} was not found", InvalidFilesPath));
            }

            // everything went well but there were lines, so return false
            return false;
        }
    }
}
