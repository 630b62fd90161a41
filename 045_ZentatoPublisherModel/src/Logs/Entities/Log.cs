/*
 * Immutable error log record with account, user and product context plus exception texts. Its Date
 * comes from the clock, not from the caller.
 */
using System;

namespace Zentato.Publisher.Model.Logs.Entities
{
    public sealed class Log
    {
        public int? AccountId { get; }

        public string UserId { get; }

        public string UserName { get; }

        public bool IsInternalUSer { get; }

        public int? ProductId { get; }

        public string ProductName { get; }

        public string Exception { get; }

        public string InnerException { get; }

        public string Error { get; }

        public DateTime Date { get; }

        public Log(int? accountId, string userId, string userName, bool isInternalUSer, int? productId, string productName, string exception, string innerException, string error)
        {
            AccountId = accountId;
            UserId = userId;
            UserName = userName;
            IsInternalUSer = isInternalUSer;
            ProductId = productId;
            ProductName = productName;
            Exception = exception;
            InnerException = innerException;
            Error = error;
            // Uses UTC, so the stamp records the moment of construction in universal time, not
            // when the entry is stored or sent.
            Date = DateTime.UtcNow;
        }
    }
}
