/*
 * Returns a fixed list of four program component ids, built new on every call.
 */
using System.Collections.Generic;

namespace SelroLin.Components.Helpers
{
    internal static class PublicationsHelper
    {
        internal static IEnumerable<int> GetProgramComponentIds()
        {
            return new List<int>()
            {
                1, 898, 913, 1138
            };
        }
    }
}
