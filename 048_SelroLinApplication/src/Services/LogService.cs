/*
 * Writes one error report as a series of separate Serilog events: the current user's ID, name,
 * internal flag and account ID from IdentityProvider, then the product ID and name, then the
 * exception at Error level. Other log output may land between these entries. productId is logged
 * as 0 unless null is passed explicitly.
 */
using SelroLin.Application.Abstractions.Services;
using SelroLin.Security.Providers;
using Serilog;
using System;

namespace SelroLin.Application.Services
{
    internal sealed class LogService : ILogService
    {        
        public void Log(Exception ex, int? productId = 0, string productName = null)
        {
            string userId = IdentityProvider.GetUserId();
            string userName = IdentityProvider.GetUserName();
            bool isInternalUser = IdentityProvider.IsInternalUser();
            int accountId = IdentityProvider.GetAccountId();

            Serilog.Log.Information("User ID: {userId}", userId);
            Serilog.Log.Information("Username: {userName}", userName);
            Serilog.Log.Information("Is Internal User: {isInternalUser}", isInternalUser);
            Serilog.Log.Information("Account ID: {accountId}", accountId);
            Serilog.Log.Information("Product ID: {productId}", productId);
            Serilog.Log.Information("Product Name: {productName}", productName);
            Serilog.Log.Error("Error: {ex} " + Environment.NewLine, ex);
        }
    }
}
