namespace SelroLin.Models
{
    /// <summary>
    /// The ReleaseInfo of a zentato.version file: Version, Revision, Build and the optional Commit.
    /// </summary>
    public class ZentatoVersion
    {
        public int Version { get; set; }

        public int Revision { get; set; }

        public int Build { get; set; }

        public int Commit { get; set; }
    }
}
