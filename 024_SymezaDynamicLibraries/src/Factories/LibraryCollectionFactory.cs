using System;
using System.IO;
using Symeza.DynamicLibraries.Exceptions;

namespace Symeza.DynamicLibraries.Factories
{
    public static class LibraryCollectionFactory
    {
        private const string LibraryFiles = "*.library";

        /// <summary>
        /// The libraries of the folder's *.library files. A missing folder or a file that cannot be
        /// read throws a LibraryException.
        /// </summary>
        public static LibraryCollection Fabricate(string folder)
        {
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                throw new LibraryException("The dynamic libraries folder does not exist: " + folder);
            }

            string[] files = Directory.GetFiles(folder, LibraryFiles);
            LibraryCollection libraries = new LibraryCollection(files.Length);
            foreach (string file in files)
            {
                Library library;
                try
                {
                    library = LibraryFactory.Fabricate(file);
                }
                catch (Exception exception)
                {
                    throw new LibraryException("The dynamic library " + file + " cannot be read", exception);
                }
                if (library != null)
                {
                    libraries.Add(library);
                }
            }
            return libraries;
        }
    }
}
