/*
 * Settable lists of component ids to validate, allowed extensions and per-directory extension
 * rules; each list stays null until it is assigned.
 */
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class Rules
    {
        public List<int> ComponentIdsToValidate { get; set; }

        public List<string> AllowedExtensions { get; set; }

        public List<Directori> AllowedExtensionsByDirectory { get; set; }
    }
}
