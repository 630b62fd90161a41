/*
 * Serilog sink that turns each log event into a LogRequest holding the rendered message, level
 * name, exception text and properties as strings. It hands that request to the repository on the
 * thread pool without waiting. Emit returns at once, so send failures go unseen by the logger and
 * requests may arrive out of order.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Data.Abstractions;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.LogInsights.DTOs;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace SelroLin.Application.Services
{
    public class LogInsightsService : ILogEventSink, ILogInsightsService
    {
        private readonly ILogSinkRepository _logSinkRepository;
        
        public LogInsightsService(ILogSinkRepository logSinkRepository)
        {
            _logSinkRepository = logSinkRepository;
        }

        public void Emit(LogEvent logEvent)
        {
            var logMessage = logEvent.RenderMessage();
            var logLevel = logEvent.Level.ToString();
            var exceptionMessage = logEvent?.Exception?.ToString();

            // Extrai as propriedades de enriquecimento (properties)
            var properties = logEvent.Properties.ToDictionary(
                p => p.Key,
                p => p.Value.ToString());

            var logData = new LogRequest
            {
                Message = logMessage,
                Severity = logLevel,
                ExceptionMessage = exceptionMessage,
                Properties = properties
            };
            
            // Envia para o repositório. 
            Task.Run(() => _logSinkRepository.SendLogAsync(logData));
        }
    }
}
