using System.Collections.Generic;

namespace Zentato.Publisher.Validator.Models
{
    /// <summary>
    /// Shape of the downloaded rules JSON; any list can be null.
    /// </summary>
    public class Rules
    {
        public Rules() { }
        // List with Components IDs to validate the system directory.
        public List<int> ComponentIdsToValidate { get; set; }
        // Allowed extensions for all system files.
        public List<string> AllowedExtensions { get; set; }
        // Allowed extensions for especific directory.
        public List<Directory> AllowedExtensionsByDirectory { get; set; }
    }
}
