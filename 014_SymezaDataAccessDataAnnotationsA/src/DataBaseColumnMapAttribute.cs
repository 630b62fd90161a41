/*
 * Marks a property with a database column name to map. Several may be applied to one property, and
 * each instance stores one name, which is checked by the private setter.
 */
using System;

namespace Symeza.DataAccess.DataAnnotations.Attributes
{
    //
    // Summary:
    //     Use to specify the column name to map when reading database structured vectors
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class DataBaseColumnMapAttribute: Attribute
    {
        private string m_columnName;
        public string ColumnName 
        {
            get
            {
                return m_columnName;
            }
            private set
            {
                // Only null and the empty string are rejected; a whitespace-only name such as " "
                // passes.
                if (value == null || value == string.Empty)
                {
                    throw new FormatException("DataBaseColumnMapAttribute.ColumnName needs to be setted with a non-null value");
                }
                m_columnName = value;
            }
        }

        /// <summary>
        /// Leaves ColumnName null, because the setter and its check never run.
        /// </summary>
        public DataBaseColumnMapAttribute()
        { }

        public DataBaseColumnMapAttribute(string columnName)
        {
            ColumnName = columnName;
        }

    }
}
