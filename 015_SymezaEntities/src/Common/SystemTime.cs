using System;

namespace Symeza.Entities.Common
{
    /// <summary>
    /// This static class allows us to access the current time in a replaceable way (dependency injection)(factory). 
    /// All using the time must use SystemTime.Now() instead of the DateTime.Now, this allow us to change the way 
    /// that the time is accessed on the future if necessary. 
    /// </summary>
    public static class SystemTime
    {
        /// <summary>
        /// This static function returns the current time and 
        /// can be replaced when necessary (dependency injection)(factory).
        /// </summary>
        public static Func<DateTime> Now = () => DateTime.Now;
    }
}
