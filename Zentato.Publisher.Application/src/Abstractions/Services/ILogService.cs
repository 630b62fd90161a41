using System;

namespace Zentato.Publisher.Application.Abstractions.Services
{
    public interface ILogService
    {
        void Log(Exception exception, int? accountId, int? productId, string productName, string message);
    }
}
