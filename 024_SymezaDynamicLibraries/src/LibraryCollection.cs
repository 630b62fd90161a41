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
    }
}
