using SelroLin.Infrastructure.Enums;

namespace SelroLin.Infrastructure.DomainEntities
{
    /// <summary>
    /// One file of a restoration point (Control.txt): Source is the product's file, Destiny its copy
    /// in the restoration folder, Action whether the update added or overwrote it.
    /// </summary>
    internal class RestorationFile
    {
        public string Name { get; set; }

        public FileAction Action { get; set; }

        public string Source { get; set; }

        public string Destiny { get; set; }

        public RestorationFile(string name, FileAction action, string source, string destiny)
        {
            Name = name;
            Action = action;
            Source = source;
            Destiny = destiny;
        }
    }
}
