using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Zentato.Safety.IO.Model
{
    /// <summary>
    /// The product version of a zentato.version file
    /// (&lt;Version&gt;&lt;ReleaseInfo Version="5" Revision="2" Build="140"/&gt;&lt;/Version&gt;) or of a text
    /// such as "5.2.140". Its text is the key that EncryptionService encrypts with.
    /// </summary>
    public class ZentatoVersion
    {
        private const string ZIPEXTENSION = ".zip";

        public int Version { get; private set; }

        public int Revision { get; private set; }

        public int Compilation { get; private set; }

        /// <summary>
        /// A ".zip" file (a media's zentato.version.zip) is read from the version file it holds.
        /// </summary>
        public ZentatoVersion(FileInfo versionFile)
        {
            XElement root;
            if (versionFile.Extension.Equals(ZIPEXTENSION, StringComparison.OrdinalIgnoreCase))
            {
                using (var archive = new ZipArchive(versionFile.OpenRead(), ZipArchiveMode.Read))
                using (var stream = archive.Entries.First().Open())
                {
                    root = XElement.Load(stream);
                }
            }
            else
            {
                root = XElement.Load(versionFile.FullName);
            }

            var releaseInfo = root.Element("ReleaseInfo");
            Version = int.Parse(releaseInfo.Attribute("Version").Value);
            Revision = int.Parse(releaseInfo.Attribute("Revision").Value);
            Compilation = int.Parse(releaseInfo.Attribute("Build").Value);
        }

        /// <summary>
        /// "5.2.140"; a missing part counts as 0.
        /// </summary>
        public ZentatoVersion(string version)
        {
            if (string.IsNullOrEmpty(version))
            {
                throw new ArgumentException("The value cannot be null or empty", nameof(version));
            }

            var parts = version.Split('.').Select(int.Parse).ToArray();
            Version = parts[0];
            Revision = parts.Length > 1 ? parts[1] : 0;
            Compilation = parts.Length > 2 ? parts[2] : 0;
        }

        public bool IsEqual(ZentatoVersion other)
        {
            return Version == other.Version && Revision == other.Revision && Compilation == other.Compilation;
        }

        /// <summary>
        /// Compares version, then revision, then compilation: 5.3.0 is greater than 5.2.140.
        /// </summary>
        public bool IsGreater(ZentatoVersion other)
        {
            if (Version != other.Version) return Version > other.Version;
            if (Revision != other.Revision) return Revision > other.Revision;
            return Compilation > other.Compilation;
        }

        public override string ToString()
        {
            return $"{Version}.{Revision}.{Compilation}";
        }
    }
}
