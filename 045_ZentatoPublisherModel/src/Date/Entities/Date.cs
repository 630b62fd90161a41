/*
 * Immutable day classification with the next business day.
 */
using Zentato.Publisher.Model.Date.Enums;
using System;

namespace Zentato.Publisher.Model.Date.Entities
{
    public class Date
    {
        /// <summary>
        /// With no access modifier this property is private, so only code inside Date can read it.
        /// </summary>
        DateTime BaseDate { get; }

        public eDayType DayType { get; }

        public DateTime NextBusinessDay { get; }

        public Date(DateTime baseDate, eDayType dayType, DateTime nextBusinessDay)
        {   
            this.BaseDate = baseDate;          
            this.DayType = dayType;
            this.NextBusinessDay = nextBusinessDay;
        }
    }
}
