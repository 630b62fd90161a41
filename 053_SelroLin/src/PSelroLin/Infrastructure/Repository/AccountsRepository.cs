using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using System.Configuration;

namespace PSelroLin.Infrastructure.Repository
{
    public class AccountsRepository : ResourcesRepository
    {
        public AccountsRepository(WebApiRequester requester) : base(requester) { }

        /// <summary>
        /// Gets the billing address of the account
        /// </summary>
        /// <param name="accountId">Account Id</param>
        /// <returns>the billing address, or null if it could not be retrieved</returns>
        public AccountAddress GetAddress(int accountId)
        {
            // For account 42 this gives "<WebApiAccounts>/Accounts/42/BillingAddresses"; a missing
            // setting leaves the base empty.
            var uri = string.Format("{0}/Accounts/{1}/BillingAddresses", ConfigurationManager.AppSettings["WebApiAccounts"], accountId);

            // Any exception from the request becomes null, so callers must check for null instead
            // of catching errors.
            try
            {
                return Get<AccountAddress>(uri);
            }
            catch
            {
                return null;
            }
        }
    }
}
