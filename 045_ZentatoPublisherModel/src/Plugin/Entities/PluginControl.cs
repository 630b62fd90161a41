/*
 * Pairs a library id with its plugin product keys. The list property is getter-only but the list
 * itself can still change, and it is the caller's own instance.
 */
using System.Collections.Generic;

namespace Zentato.Publisher.Model.Plugin.Entities
{
    public class PluginControl
    {
        public string LibraryId { get; }

        public List<string> PluginProductKeys { get; }

        public PluginControl(string libraryId, List<string> pluginProductKeys)
        {
            this.LibraryId = libraryId;
            this.PluginProductKeys = pluginProductKeys;
        }
    }
}
