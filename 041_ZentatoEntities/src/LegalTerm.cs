/*
 * A legal term with a creation date and an IsCurrent flag. Contents holds its LegalTermContent
 * rows, each with its own Culture.
 */
using System;
using System.Collections.Generic;

namespace Zentato.Entities
{
    public class LegalTerm
    {
        public int Id { get; set; }
        public DateTime CreationDate { get; set; }
        public bool IsCurrent { get; set; }
        public virtual List<LegalTermContent> Contents { get; set; }

    }
}
