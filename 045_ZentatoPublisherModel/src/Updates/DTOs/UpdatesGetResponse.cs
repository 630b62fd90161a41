/*
 * Update-check result with private setters, filled after construction through SetProperties, which
 * sets both values together.
 */
namespace Zentato.Publisher.Model.Updates.DTOs
{
    public class UpdatesGetResponse
    {
        public bool HasNewVersion { get; private set; }

        public string FileUri { get; private set; }

        public void SetProperties(bool hasNewVersion, string fileUri)
        {
            HasNewVersion = hasNewVersion;
            FileUri = fileUri;
        }
    }
}
