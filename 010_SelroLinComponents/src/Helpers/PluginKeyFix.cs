/*
 * Rewrites one specific plugin key to another and passes every other key through.
 */
using System;

namespace SelroLin.Components.Helpers
{
    public static class PluginKeyFix
    {
        static string[][] fromToCollection = new string[][]
        {
            new string[] { "002126", "002122" }
        };

        /// <summary>
        /// Uses an ordinal comparison. Any key not in the table comes back as it is, and a null key
        /// throws NullReferenceException.
        /// </summary>
        public static string ToKey(string fromKey)
        {
            foreach (var item in fromToCollection)
            {
                if (fromKey.Equals(item[0]))
                {
                    return item[1];
                }
            }

            return fromKey;
        }
    }
}
