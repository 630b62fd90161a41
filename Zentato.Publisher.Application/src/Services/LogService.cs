using System;
using Zentato.Publisher.Application.Abstractions.Services;
using Zentato.Publisher.Model.Logs.Entities;
using Zentato.Publisher.Security.Providers;

namespace Zentato.Publisher.Application.Services
{
    /// <summary>Writes the error with the user, account and product it happened to into the program's log.</summary>
    internal sealed class LogService : ILogService
    {
        public void Log(Exception exception, int? accountId, int? productId, string productName, string message)
        {
            var log = new Log(accountId ?? IdentityProvider.GetAccountId(), IdentityProvider.GetUserId(), IdentityProvider.GetUserName(), IdentityProvider.IsInternalUser(),
                productId, productName, exception?.ToString(), exception?.InnerException?.Message, message);

            Serilog.Log.Error("{Error} (account {AccountId}, user {UserId} {UserName}, internal {IsInternalUser}, product {ProductId} {ProductName}) {Exception}",
                log.Error, log.AccountId, log.UserId, log.UserName, log.IsInternalUSer, log.ProductId, log.ProductName, log.Exception);
        }
    }
}
