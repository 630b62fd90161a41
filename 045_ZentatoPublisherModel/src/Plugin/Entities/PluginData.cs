/*
 * Version and release note for a plugin; omitted arguments give an empty version string and a null
 * annotation.
 */
namespace Zentato.Publisher.Model.Plugin.Entities
{
    public class PluginData
    {
        public string Version { get; }

        public string ReleaseAnnotation { get; }

        public PluginData(string version = "", string releaseAnnotation = null)
        {
            this.Version = version;
            this.ReleaseAnnotation = releaseAnnotation;
        }
    }
}
