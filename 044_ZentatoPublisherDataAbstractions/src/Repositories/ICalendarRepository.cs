using Zentato.Publisher.Model.Date.Entities;
using System;
using System.Threading.Tasks;

namespace Zentato.Publisher.Data.Abstractions.Repositories
{
    /// <summary>
    /// <para>Provides methods for calendar-related operations.</para>
    /// </summary>
    public interface ICalendarRepository
    {
        /// <summary>
        /// <para>Gets information about a date and its way of working.</para>
        /// </summary>
        /// <param name="contractEndDate">Date contract's information included on the request.</param>
        /// <returns>A result of the operation with a object as a result.</returns>
        Task<Date?> GetDateInfo(DateTime contractEndDate);
    }
}
