/*
 * Sends a UserSystem to a web API through the PostAsync inherited from ResourcesRepository. The
 * system is addressed by its serial number under the base URL given at construction.
 */
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using System;
using SelroLin.Hardware.Models;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;

namespace SelroLin.Hardware.Repositories
{
    public sealed class UsersSystemsRepository : ResourcesRepository
    {
        private readonly string _baseUrl;

        public UsersSystemsRepository(WebApiRequester webApiRequester, string baseUrl) : base(webApiRequester)
        {
            _baseUrl = baseUrl;
        }

        public async Task PostAsync(UserSystem userSystem)
        {
            if (userSystem == null)
                throw new ArgumentNullException(nameof(userSystem));

            // For base "api" and serial "X1" the request goes to "api/SerialNumbers/X1", with the
            // whole UserSystem as body.
            var response = await base.PostAsync<UserSystem>($"{_baseUrl}/SerialNumbers/{userSystem.SerialNumber}", userSystem);

            // Any status but 200, even another success code such as 201 or 204, ends in an
            // HttpRequestException with no message.
            if (response.StatusCode != HttpStatusCode.OK)
                throw new HttpRequestException();
        }
    }
}
