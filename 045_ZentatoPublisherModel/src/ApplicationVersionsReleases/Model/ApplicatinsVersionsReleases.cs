/*
 * Read-only shape of a version lookup with an optional error, a version, a URL and a nullable
 * new-version flag; it has private setters and no explicit constructor.
 */
using Zentato.Publisher.Model.Exceptions;

namespace Zentato.Publisher.Model.ApplicationVersionsReleases.Model
{
    public class ApplicatinsVersionsReleases
    {
        public ApplicationVersionErrors? ApplicationsVersionsErrors { get; private set; }

        public string Version { get; private set; }

        public string Url { get; private set; }

        public bool? HasNewVersion { get; private set; }
    }
}
