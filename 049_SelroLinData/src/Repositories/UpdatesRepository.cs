/*
 * Fetches release information for an application name and version from the update service and
 * returns the deserialized response. Any failure, including a non-success status, is logged with
 * the version and application name. It is then rethrown as a CustomException carrying
 * UpdateErrors.UnhandledError.
 */
using Zentato.Network.Abstractions.Http.Interfaces.Responses;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Exceptions;
using SelroLin.Data.Resources;
using SelroLin.Model.ApplicationVersionReleases.DTOs.Responses;
using Serilog;
using System;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    internal sealed class UpdatesRepository : IUpdatesRepository
    {
        #region Props

        private readonly IUpdateFunctionNetworkClient _updateFunctionNetworkClient;
        private readonly IJsonSerializer _jsonSerializer;

        #endregion Props

        #region Constructors

        public UpdatesRepository(IUpdateFunctionNetworkClient updateFunctionNetworkClient,
                                 IJsonSerializer jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
            _jsonSerializer = jsonSerializer;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The version and application name go straight into the resource unchecked, so empty
        /// values reach the server.
        /// </summary>
        public async Task<ApplicationVersionGetResponse?> GetUpdateAsync(string version, string applicationName)
        {
            try
            {
                GetUpdatesResource update = new GetUpdatesResource(version, applicationName);

                IRemoteResponse response = await _updateFunctionNetworkClient.SendRequestAsync(update);

                // A failing status throws RemoteRequestException, which the catch below wraps, so
                // callers see the status code only through the inner exception.
                if (!response.IsSuccessStatusCode)
                    throw new RemoteRequestException(response.StatusCode, "Error Getting updates");

                return _jsonSerializer.Deserialize<ApplicationVersionGetResponse>(await response.Content.ReadAsStringAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Error getting updates for version {version} and application {applicationName}");
                // A network error, a bad status and a JSON error all reach callers as the same
                // UnhandledError, so the inner exception is the only way to tell them apart.
                throw new CustomException<UpdateErrors>(UpdateErrors.UnhandledError, exception);
            }
        }

        #endregion Methods
    }
}
