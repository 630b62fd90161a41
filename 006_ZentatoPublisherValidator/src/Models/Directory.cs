/*
 * Rule entry pairing a folder name with the file extensions allowed in that folder.
 */
using System.Collections.Generic;

namespace Zentato.Publisher.Validator.Models
{
    public class Directory
    {
        public Directory() { }

        public string DirectoryName { get; set; }
        public List<string> Extensions { get; set; }
    }
}
