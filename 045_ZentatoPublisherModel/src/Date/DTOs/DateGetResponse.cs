/*
 * Mutable date lookup data; DayType arrives here as a string, while the Date entity uses eDayType.
 */
using System;

namespace Zentato.Publisher.Model.Date.DTOs
{
    public class DateGetResponse
    {
        public DateTime BaseDate { get; set; }

        public string DayType { get; set; }

        public DateTime NextBusinessDay { get; set; }
    }
}
