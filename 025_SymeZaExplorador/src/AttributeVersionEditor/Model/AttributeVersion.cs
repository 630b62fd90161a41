namespace SymeZa.Explorador.AttributeVersionEditor.Model
{
    /// <summary>
    /// One row of the version editor: a library line, by its display name, with its version and
    /// revision.
    /// </summary>
    public class AttributeVersion
    {
        public AttributeVersion(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public string Version { get; set; }

        public string Revision { get; set; }
    }
}
