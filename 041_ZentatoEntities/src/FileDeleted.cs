/*
 * Pairs an MD5 string with an Exist flag; whatever fills the object sets the flag.
 */
namespace Zentato.Entities
{
    public class FileDeleted
    {
        public string MD5 { get; set; }

        public bool Exist { get; set; }
    }
}
