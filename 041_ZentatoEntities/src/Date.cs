/*
 * Holds a BaseDate, its eDayType and a NextBusinessDay that nothing here derives from BaseDate.
 */
using Zentato.Entities.Enums;
using System;

namespace Zentato.Entities
{
    public class Date
    {
        public DateTime BaseDate { get; set; }
        public eDayType DayType { get; set; }
        public DateTime NextBusinessDay { get; set; }
    }
}
