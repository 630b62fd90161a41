/*
 * Domain form of the update-check answer; both values are set once in the constructor and are
 * read-only afterwards.
 */
namespace SelroLin.Infrastructure.DomainEntities
{
    public class ApplicationUpdates
    {
        public bool HasNewVersion { get; private set; }

        public string FileUri { get; private set; }

        public ApplicationUpdates(bool hasNewVersion, string fileUri)
        {
            HasNewVersion = hasNewVersion;
            FileUri = fileUri;
        }
    }
}
