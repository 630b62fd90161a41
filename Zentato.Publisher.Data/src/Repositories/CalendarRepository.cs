using System;
using System.Net.Http;
using System.Threading.Tasks;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Date.DTOs;
using Zentato.Publisher.Model.Date.Entities;
using Zentato.Publisher.Model.Date.Enums;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class CalendarRepository : Repository, ICalendarRepository
    {
        private readonly CalendarNetworkClient _calendarNetworkClient;

        public CalendarRepository(CalendarNetworkClient calendarNetworkClient, IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
            _calendarNetworkClient = calendarNetworkClient;
        }

        public async Task<Date> GetDateInfo(DateTime contractEndDate)
        {
            var date = await SendAsync<DateGetResponse>(_calendarNetworkClient, HttpMethod.Get, $"CalendarService/Dates/{contractEndDate:yyyy-MM-dd}");
            return date == null ? null : new Date(date.BaseDate, (eDayType)Enum.Parse(typeof(eDayType), date.DayType), date.NextBusinessDay);
        }
    }
}
