/*
 * Holds a library id and a list of plugin keys, and renders them as a PRODUTO XML element. That
 * element carries BIBLIOTECA and a fixed VERSAO of "5" and holds a PLUGINS element with one PLUGIN
 * per key. Each key is first passed through PluginKeyFix.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace SelroLin.Components.Helpers
{
    public class PluginControl
    {
        const string PLUGINS = "PLUGINS";
        const string PLUGIN = "PLUGIN";
        const string ID = "ID";
        const string PRODUTO = "PRODUTO";
        const string BIBLIOTECA = "BIBLIOTECA";
        const string VERSAO = "VERSAO";
        const string v5 = "5";

        private string _libraryId;
        public string LibraryId
        {
            get
            {
                return _libraryId;
            }
        }

        private List<string> _pluginProductKeys;
        public List<string> PluginProductKeys
        {
            get
            {
                return _pluginProductKeys;
            }
        }

        /// <summary>
        /// The list is stored as given, not copied, so later changes to it show up in ToString.
        /// </summary>
        public PluginControl(string libraryId, List<string> pluginProductKeys)
        {
            _libraryId = libraryId;
            _pluginProductKeys = pluginProductKeys;
        }

        /// <summary>
        /// A null key list yields an empty PLUGINS element, while a null LibraryId makes the
        /// XAttribute constructor throw. Keys keep their list order, duplicates included.
        /// </summary>
        public override string ToString()
        {
            var plugins = new XElement(PLUGINS);

            if (_pluginProductKeys != null)
            {
                foreach (var key in PluginProductKeys)
                {
                    var fixedKey = PluginKeyFix.ToKey(key);

                    var plugin = new XElement(PLUGIN, new XAttribute(ID, fixedKey));
                    plugins.Add(plugin);
                }
            }

            var produto = new XElement(PRODUTO, new XAttribute(BIBLIOTECA, LibraryId), new XAttribute(VERSAO, v5));

            produto.Add(plugins);

            return produto.ToString();
        }
    }
}
