/*
 * Runs WQL queries against WMI and turns each returned object into a WmiClass holding its property
 * names and values as strings. GetWmiClasses builds a SELECT statement with ConstructSelect,
 * optionally adding a WHERE clause, and walks the results; GetValues narrows that to one property
 * of the first object. Query failures are caught, not thrown: each exception in the
 * inner-exception chain goes to the static Logger when one is set, and the method returns whatever
 * objects it had collected, possibly none. Cpu, Bios, MotherBoard, HardDrive and HardwareInfo all
 * gather their data through these methods.
 */
using Identifiers.Entities;
using Identifiers.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace Identifiers
{
    public static class WmiHelper
    {
        /// <summary>
        /// Shared by every call in the process and set through ZentatoIdentifier.Logger. While it
        /// is null, query failures are dropped without a trace.
        /// </summary>
        public static IExceptionLogger Logger;

        /// <summary>
        /// Get the values of a property from the specified wmi class
        /// </summary>
        public static IEnumerable<string> GetValues(string wmiClassName, string wmiPropertyName)
        {
            // Only the first returned instance is used, so on a machine with several instances of
            // the class the rest are ignored.
            WmiClass wmiClass = GetWmiClasses(wmiClassName, new string[] { wmiPropertyName }).FirstOrDefault();

            // Null, not an empty sequence, signals that the query returned no instance, including
            // when it failed.
            if (wmiClass == null)
            {
                return null;
            }

            // string.Equals is ordinal and case-sensitive, so wmiPropertyName must match the
            // casing WMI reports for the property name.
            IEnumerable<WmiProperty> wmiPropertyCollection =
                wmiClass.WmiProperties.Where(e => e.Key.Equals(wmiPropertyName));

            if (wmiPropertyCollection == null)
            {
                return null;
            }

            // Select is lazy but runs over a list that is already filled, so enumerating it later
            // does not query WMI again.
            return wmiPropertyCollection.Select(e => e.Value);
        }

        /// <summary>
        /// Get the values of a property from the specified wmi class
        /// </summary>
        /// <param name="condition">Represents a Filter such as DeviceId = 'C:'</param>
        public static IEnumerable<string> GetValues(string wmiClassName, string wmiPropertyName, string condition)
        {
            // Same as the two-argument overload, with condition appended as a WHERE clause. An
            // empty condition throws in GetWmiClasses before any query runs.
            WmiClass wmiClass = GetWmiClasses(wmiClassName, new string[] { wmiPropertyName }, condition).FirstOrDefault();

            if (wmiClass == null)
            {
                return null;
            }

            IEnumerable<WmiProperty> wmiPropertyCollection =
                wmiClass.WmiProperties.Where(e => e.Key.Equals(wmiPropertyName));

            if (wmiPropertyCollection == null)
            {
                return null;
            }

            return wmiPropertyCollection.Select(e => e.Value);
        }

        /// <summary>
        /// Get properties from specified wmi class path
        /// </summary>
        public static List<WmiClass> GetWmiClasses(string wmiClassName, string[] wmiProperties)
        {
            // This check sits outside the try block, so the exception reaches the caller instead
            // of the logger.
            if (string.IsNullOrEmpty(wmiClassName))
            {
                throw new ArgumentNullException("The property wmiClassName cannot be null or empty");
            }

            string queryString = ConstructSelect(wmiProperties, wmiClassName);

            List<WmiClass> classCollection = new List<WmiClass>();

            try
            {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(queryString))
                {
                    // Get runs the query; each ManagementObject yields one WmiClass, named after
                    // the WMI class the object reports.
                    foreach (ManagementObject mo in mos.Get())
                    {
                        WmiClass wmiClass = new WmiClass();

                        wmiClass.WmiProperties = new List<WmiProperty>();

                        wmiClass.ClassName = mo.ClassPath.ClassName;

                        foreach (PropertyData propData in mo.Properties)
                        {
                            // A null property value stays null; any other value is stored as its
                            // ToString text.
                            WmiProperty wmiProperty = new WmiProperty()
                            {
                                Key = propData.Name,
                                Value = propData.Value != null ? propData.Value.ToString() : null,
                            };

                            wmiClass.WmiProperties.Add(wmiProperty);
                        }

                        classCollection.Add(wmiClass);
                    }
                }
            }
            catch (Exception ex)
            {
                // Instances added before the failure are still returned.
                OnCatchException(wmiClassName, wmiProperties, ex);
            }

            return classCollection;
        }

        /// <summary>
        /// Get properties from specified wmi class path
        /// </summary>
        /// <param name="wmiClassName">Example: CIM_DiskDrive</param>
        /// <param name="wmiProperties">Represents the Columns Of The table</param>
        /// <param name="condition">Filter such as DeviceId = 'C:'</param>
        public static List<WmiClass> GetWmiClasses(string wmiClassName, string[] wmiProperties, string condition)
        {
            if (string.IsNullOrEmpty(wmiClassName))
            {
                throw new ArgumentNullException("The property wmiClassName cannot be null or empty");
            }

            // Unlike in the other overload, the condition is required here; callers without a
            // filter use the two-argument overload.
            if (string.IsNullOrEmpty(condition))
            {
                throw new ArgumentNullException("The property condition cannot be null or empty");
            }

            string queryString = ConstructSelect(wmiProperties, wmiClassName, condition);

            List<WmiClass> classCollection = new List<WmiClass>();

            try
            {
                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(queryString))
                {
                    foreach (ManagementObject mo in mos.Get())
                    {
                        WmiClass wmiClass = new WmiClass();

                        wmiClass.WmiProperties = new List<WmiProperty>();

                        wmiClass.ClassName = mo.ClassPath.ClassName;

                        foreach (PropertyData propData in mo.Properties)
                        {
                            WmiProperty wmiProperty = new WmiProperty()
                            {
                                Key = propData.Name,
                                Value = propData.Value != null ? propData.Value.ToString() : null
                            };

                            wmiClass.WmiProperties.Add(wmiProperty);
                        }

                        classCollection.Add(wmiClass);
                    }
                }
            }
            catch (Exception ex)
            {
                OnCatchException(wmiClassName, wmiProperties, ex);
            }


            return classCollection;
        }

        #region Helper methods

        /// <summary>
        /// Create query string to wmi
        /// </summary>
        /// <param name="fields">Columns in the query</param>
        /// <param name="source">Table name</param>
        private static string ConstructSelect(string[] fields, string source)
        {
            // Null or empty fields select every property, e.g. "SELECT * FROM Win32_BIOS".
            if (fields == null || fields.Count() == 0)
            {
                return string.Format("SELECT * FROM {0}", source);
            }

            // Fields are joined with ", " in order: { "Model", "Signature" } with Win32_DiskDrive
            // gives "SELECT Model, Signature FROM Win32_DiskDrive".
            string properties = fields[0];

            if (fields.Count() > 1)
            {
                foreach (string property in fields.Skip(1))
                {
                    properties += ", " + property;
                }
            }

            return string.Format("SELECT {0} FROM {1}", properties, source);
        }

        /// <summary>
        /// Create query string to wmi
        /// </summary>
        /// <param name="fields">Columns in the query</param>
        /// <param name="source">Table name</param>
        /// <param name="condition">Filters/Conditions to the query</param>
        private static string ConstructSelect(string[] fields, string source, string condition)
        {
            // The condition is appended verbatim, e.g. "SELECT Model FROM Win32_DiskDrive WHERE
            // DeviceID='C:'".
            var queryString = ConstructSelect(fields, source);

            return string.Format("{0} WHERE {1}", queryString, condition);
        }

        private static void OnCatchException(string wmiClass, string wmiProperty, Exception exception)
        {
            if (Logger == null)
            {
                return;
            }

            Exception ex = exception;

            while (ex != null)
            {
                Logger.WriteException(wmiClass, wmiProperty, ex);

                ex = ex.InnerException;
            }
        }

        /// <summary>
        /// Writes one log entry per exception in the chain, outermost first, each labelled with the
        /// class name and a text built from the requested property names.
        /// </summary>
        private static void OnCatchException(string wmiClass, string[] wmiProperties, Exception exception)
        {
            if (Logger == null)
            {
                return;
            }

            Exception ex = exception;

            while (ex != null)
            {
                string temp = wmiProperties != null && wmiProperties.Length > 0 ? wmiProperties[0] : null;

                if (wmiProperties != null)
                {
                    foreach (string s in wmiProperties)
                    {
                        temp += " - " + s;
                    }
                }

                Logger.WriteException(wmiClass, temp, ex);

                ex = ex.InnerException;
            }
        }

        private static void OnCatchException(string wmiClass, Exception exception)
        {
            if (Logger == null)
            {
                return;
            }

            Exception ex = exception;

            while (ex != null)
            {
                Logger.WriteException(wmiClass, ex);

                ex = ex.InnerException;
            }
        }

        #endregion
    }
}
