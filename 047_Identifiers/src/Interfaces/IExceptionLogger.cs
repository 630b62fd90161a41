using System;

namespace Identifiers.Interfaces
{
    /// <summary>
    /// Interface to be implemented for logging exceptions   
    /// </summary>
    public interface IExceptionLogger
    {
        /// <summary>
        /// Log exceptions to be captured by a report tool 
        /// </summary>
        void WriteException(string wmiClass, string wmiProperty, Exception e);

        /// <summary>
        /// Log exceptions to be captured by a report tool 
        /// </summary>
        void WriteException(string wmiClass, Exception e);
    }
}
