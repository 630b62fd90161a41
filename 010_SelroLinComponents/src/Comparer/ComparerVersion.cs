/*
 * Orders boxed strings as versions through CompareVersion; a non-string argument makes the cast
 * throw.
 */
using System.Collections.Generic;
using SelroLin.Components.Extensions;

namespace SelroLin.Components.Comparer
{
    public class ComparerVersion : IComparer<object>
    {
        public int Compare(object x, object y)
        {
            return ((string)x).CompareVersion((string)y);
        }
    }
}
