using System.Collections.Generic;

namespace Symeza.DynamicLibraries
{
    public class LibraryCollection : List<Library>
    {
        public LibraryCollection(int capacity) : base(capacity)
        {
        }

        public LibraryCollection(LibraryCollection libraries, int capacity) : base(capacity)
        {
            AddRange(libraries);
        }

        /// <summary>
        /// The library with the id; null for a null or unknown id.
        /// </summary>
        public Library this[string id]
        {
            get { return id == null ? null : Find(library => library.Id == id); }
        }
    }
}
