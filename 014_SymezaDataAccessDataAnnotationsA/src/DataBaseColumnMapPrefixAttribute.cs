/*
 * Marks a property with a column name prefix, and at most one may be applied per property. The
 * only constructor passes its argument through the private setter, so an instance cannot exist
 * with a null or empty prefix.
 */
using System;

namespace Symeza.DataAccess.DataAnnotations.Attributes
{
    //
    // Summary:
    //     Use to specify the column name to map when reading database semi/fully structured vectors
    
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DataBaseColumnMapPrefixAttribute: Attribute
    {
        private string m_prefixName;
        public string PrefixName 
        {
            get
            {
                return m_prefixName;
            }
            private set
            {
                // A prefix made only of whitespace still passes this check.
                if (value == null || value == string.Empty)
                {
                    throw new FormatException("DataBaseColumnMapPrefixAttribute.m_prefixName needs to be setted with a non-null value");
                }
                m_prefixName = value;
            }
        }

        public DataBaseColumnMapPrefixAttribute(string prefixName)
        {
            PrefixName = prefixName;
        }
    }
}
