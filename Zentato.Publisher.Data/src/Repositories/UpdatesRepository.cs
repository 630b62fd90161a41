using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Zentato.Publisher.Data.Abstractions.Repositories;
using Zentato.Publisher.Data.Abstractions.Serializers;
using Zentato.Publisher.Data.Clients;
using Zentato.Publisher.Model.Updates.DTOs;

namespace Zentato.Publisher.Data.Repositories
{
    internal sealed class UpdatesRepository : Repository, IUpdatesRepository
    {
        private readonly UpdateFunctionNetworkClient _updateFunctionNetworkClient;

        public UpdatesRepository(UpdateFunctionNetworkClient updateFunctionNetworkClient, IJsonSerializer jsonSerializer) : base(jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
        }

        /// <summary>Whether a newer version of the application than this one is released, and the address of its package.</summary>
        public async Task<UpdatesGetResponse> GetUpdateAsync(string version, string applicationName)
        {
            var answer = await SendAsync<JObject>(_updateFunctionNetworkClient, HttpMethod.Get,
                $"v1/Updates/Publisher?version={Query(version)}&applicationName={Query(applicationName)}");
            if (answer == null)
            {
                return null;
            }

            var update = new UpdatesGetResponse();
            update.SetProperties((bool)answer["HasNewVersion"], (string)answer["FileUri"]);
            return update;
        }
    }
}
