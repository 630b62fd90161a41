/*
 * Holds one release as a version string and a URL, both set by the constructor and read-only to
 * callers afterwards.
 */
using System;






namespace SelroLin.Model.ApplicationVersionReleases.Models

{
    public sealed class ApplicationsVersionsReleases

    {

        public string Version { get; private set; }

        public string Url { get; private set; }

        public ApplicationsVersionsReleases(string version, string url)

        {

            this.Version = version;

            this.Url = url;

        }

    }

}
