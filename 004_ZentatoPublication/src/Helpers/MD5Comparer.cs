/*
 * Treats two component files as equal when their MD5 strings match exactly, with ordinal,
 * case-sensitive comparison, so hash-based collections and LINQ set operations can compare files
 * by that value.
 */
using System.Collections.Generic;
using Zentato.Publication.Entities;

namespace Zentato.Publication.Helpers
{
    public class MD5Comparer : IEqualityComparer<ComponentFile>
    {
        public bool Equals(ComponentFile x, ComponentFile y)
        {
            if (x.MD5.Equals(y.MD5))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int GetHashCode(ComponentFile obj)
        {
            return obj.MD5.GetHashCode();
        }
    }
}
