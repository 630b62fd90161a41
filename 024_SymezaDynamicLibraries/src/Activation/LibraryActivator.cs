using System.Net;

namespace Symeza.DynamicLibraries.Activation
{
    /// <summary>
    /// The licence check of the dynamic libraries: a library is active only when the licence server
    /// grants it to the serial number. No licence server is reachable here, so no library is granted.
    /// </summary>
    public static class LibraryActivator
    {
        public static LibraryCollection GetActiveLibraries(LibraryCollection libraries, string serialNumber, IWebProxy proxy)
        {
            return new LibraryCollection(0);
        }
    }
}
