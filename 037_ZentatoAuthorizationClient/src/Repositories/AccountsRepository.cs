namespace Zentato.AuthorizationClient.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Symeza.DataAccess.RepositoryBase;
    using Symeza.DataAccess.Services;
    using Zentato.Entities.Identity;

    /// <summary>
    /// The Zentato accounts repository.
    /// </summary>
    public class AccountsRepository : ResourcesRepository<Account>
    {
        /// <summary>
        /// The accounts resource endpoint.
        /// </summary>
        private string _accountsResourceEndpoint;

        /// <summary>
        /// Initializes a new instance of the <see cref="AccountsRepository"/> class.
        /// </summary>
        /// <param name="requester">
        /// The web API requester.
        /// </param>
        /// <param name="resourceEndpoint">
        /// The resource endpoint.
        /// </param>
        public AccountsRepository(WebApiRequester requester, string resourceEndpoint)
            : base(requester)
        {
            this._accountsResourceEndpoint = resourceEndpoint;
        }

        /// <summary>
        /// Fills the accounts names of the account collection.
        /// </summary>
        /// <param name="accounts">
        /// The account collection.
        /// </param>
        /// <returns>
        /// The filled <see cref="IEnumerable{Account}"/>.
        /// </returns>
        public List<Account> FillAccountsNames(List<Account> accounts)
        {
            var endpoint = this._accountsResourceEndpoint + "/Accounts";
            string oDataFilter;
            
            if (accounts != null 
                && accounts.Count > 0)
            {
                oDataFilter = string.Empty;

                // The filter is built as one OData clause per account. For example, IDs 3 and 7
                // give "AccountID eq 3 or AccountID eq 7". Duplicate IDs repeat their clause, and
                // the filter grows with the list.
                foreach (var account in accounts)
                {
                    if (oDataFilter.Length == 0)
                    {
                        oDataFilter += string.Format("AccountID eq {0}", account.AccountID);
                    }
                    else
                    {
                        oDataFilter += string.Format(" or AccountID eq {0}", account.AccountID);
                    }
                }

                try
                {
                    // The call runs on a worker so it can be bounded by a timeout. On timeout the
                    // worker is not cancelled and keeps running.
                    var task = Task.Run(() => this.GetMany(endpoint, oDataFilter: oDataFilter).ToList());

                    if (task.Wait(TimeSpan.FromSeconds(50)))
                    {
                        // The service result replaces the input list, so accounts the service does
                        // not return are dropped. The order follows the service.
                        accounts = task.Result;
                    }
                    else
                    {
                        throw new TimeoutException();
                    }

                    return accounts;
                }
                catch
                {
                    // A timeout, a request error and a null or empty input all return null, so
                    // callers cannot tell them apart.
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
