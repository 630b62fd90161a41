/*
 * Looks up an account's billing address from an accounts service. The base URL comes from the
 * accountsService app setting, with a built-in default when that setting is absent.
 */
using System.Configuration;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;

namespace Zentato.Publication.Repositories
{
    public class AccountsRepository : ResourcesRepository
    {
        string _accountsServiceUrl = ConfigurationManager.AppSettings["accountsService"] ?? "https://api.vendor.example/AccountsService";

        public AccountsRepository(WebApiRequester requester) : base(requester) { }

        /// <summary>
        /// Grab the account address by account id.
        /// </summary>
        /// <param name="accountId">Account id</param>
        /// <returns>Account address.</returns>
        public AccountAddress GetAddress(int accountId)
        {
            string url = $"{_accountsServiceUrl}/Accounts/{accountId}/BillingAddresses";
            // Any failure from the base Get is swallowed and turned into null, so callers must
            // treat null as "no address".
            try
            {
                return base.Get<AccountAddress>(url);
            }
            catch
            {
                return null;
            }
        }
    }
}
