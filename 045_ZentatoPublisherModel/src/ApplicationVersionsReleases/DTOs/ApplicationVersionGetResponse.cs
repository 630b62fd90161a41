/*
 * Carries the result of an application version lookup: an optional error code, the version string,
 * a file URI and a nullable new-version flag. The constructor sets all four, and only the class
 * itself can reassign them afterward.
 */
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.ApplicationVersionsReleases.DTOs
{
    public class ApplicationVersionGetResponse
    {
        public ApplicationVersionErrors? ApplicationsVersionsErrors { get; private set; }
        public string Version { get; private set; }
        public string FileUri { get; private set; }
        /// <summary>
        /// Nullable, so this flag has three states: true, false or null.
        /// </summary>
        public bool? HasNewVersion { get; private set; }

        public ApplicationVersionGetResponse(ApplicationVersionErrors? applicationsVersionsErrors, string version, string fileUri, bool? hasNewVersion)
        {
            ApplicationsVersionsErrors = applicationsVersionsErrors;
            Version = version;
            FileUri = fileUri;
            HasNewVersion = hasNewVersion;
        }
    }
}
