/*
 * Holds only an MD5 string for a file, with no name or content.
 */
namespace Zentato.Entities
{
    public class File
    {
        public string MD5 { get; set; }
    }
}
