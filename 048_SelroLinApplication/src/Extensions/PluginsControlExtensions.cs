/*
 * Serializes a plugin control into XML: a PRODUTO element with the library id and a fixed version
 * of 5, holding a PLUGINS element with one PLUGIN per product key. Each key first passes through a
 * lookup table that swaps listed keys for their replacements.
 */
using SelroLin.Model.Plugins.Entities;
using System.Xml.Linq;

namespace SelroLin.Application.Extensions;

internal static class PluginsControlExtensions
{
    private const string PLUGINS = "PLUGINS";
    private const string PLUGIN = "PLUGIN";
    private const string ID = "ID";
    private const string PRODUTO = "PRODUTO";
    private const string BIBLIOTECA = "BIBLIOTECA";
    private const string VERSAO = "VERSAO";
    private const string V5 = "5";

    internal static string ConvertToString(this PluginControl pluginControl)
    {
        var plugins = new XElement(PLUGINS);

        // A null key list still yields an empty PLUGINS element, so the output keeps the same
        // shape.
        if (pluginControl.PluginProductKeys is not null)
        {
            foreach (var p in pluginControl.PluginProductKeys)
            {
                // Fix key to match old SALs structure
                var key = ConvertToKey(p);

                // With the table below, key "002126" is written as ID="002122"; other keys are
                // written as given.
                var plugin = new XElement(PLUGIN, new XAttribute(ID, key));
                plugins.Add(plugin);
            }
        }

        var produto = new XElement(PRODUTO, new XAttribute(BIBLIOTECA, pluginControl.LibraryId), new XAttribute(VERSAO, V5));
        produto.Add(plugins);

        // XElement.ToString returns indented XML without an XML declaration.
        return produto.ToString();
    }

    /// <summary>
    ///     Convert key from old Publication service to new one used by Plugin
    /// </summary>
    /// <param name="fromKey"></param>
    /// <returns></returns>
    private static string ConvertToKey(string fromKey)
    {
        foreach (var arr in _fromToCollection)
        {
            if (fromKey.Equals(arr[0]))
            {
                return arr[1];
            }
        }

        return fromKey;
    }

    /// <summary>
    /// Pairs of key and replacement, matched exactly; the first matching pair wins.
    /// </summary>
    private static string[][] _fromToCollection = new string[][]
    {
        new string[] {"002126", "002122"}
    };
}
