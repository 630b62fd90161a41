/*
 * Pairs a library ID with plugin product keys. The key list is stored by reference, so later
 * changes to the caller's list show through.
 */
using System.Collections.Generic;

namespace SelroLin.Model.Plugins.Entities
{
    public class PluginControl
    {
        public string LibraryId { get; private set; }
        public List<string> PluginProductKeys { get; private set; }

        public PluginControl(string libraryId, List<string> pluginProductKeys)
        {
            LibraryId = libraryId;
            PluginProductKeys = pluginProductKeys;
        }
    }
}
