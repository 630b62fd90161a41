/*
 * Fetches publication data from remote services and posts update and hardware reports back. Each
 * method builds a resource describing the request, sends it through a network client, checks the
 * status and deserializes the JSON body with the injected serializer. The getters log failures and
 * rethrow them, with 404 read as "no data" only for system plugins. PostUpdatesAsync turns
 * failures into an error response and PostHardwareInformationAsync only logs them, so neither of
 * those two throws.
 */
using Zentato.Network.Abstractions.Http.Interfaces.Responses;
using SelroLin.Data.Abstractions.Clients;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Data.Exceptions;
using SelroLin.Data.Extensions;
using SelroLin.Data.Resources;
using SelroLin.Model.ComponentTypes.DTOs;
using SelroLin.Model.Exceptions.ValidationErrors;
using SelroLin.Model.Plugins.DTOs;
using SelroLin.Model.Plugins.Entities;
using SelroLin.Model.Publications.DTOs;
using SelroLin.Model.PublicationPackageItems.DTOs.Responses;
using SelroLin.Model.Server.DTOs;
using SelroLin.Model.Updates.DTOs;
using SelroLin.Model.Updates.Entities;
using SelroLin.Model.HardwareInformation.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace SelroLin.Data.Repositories
{
    internal sealed class PublicationsRepository : IPublicationsRepository
    {
        /// <summary>
        /// Used by every request here except the system plugins lookup.
        /// </summary>
        private readonly IUpdateFunctionNetworkClient _updateFunctionNetworkClient;
        /// <summary>
        /// Used only for the system plugins lookup.
        /// </summary>
        private readonly IZentatoNetworkClient _zentatoNetworkClient;
        private readonly IJsonSerializer _jsonSerializer;

        public PublicationsRepository(
            IUpdateFunctionNetworkClient updateFunctionNetworkClient,
            IZentatoNetworkClient zentatoNetworkClient,
            IJsonSerializer jsonSerializer)
        {
            _updateFunctionNetworkClient = updateFunctionNetworkClient;
            _zentatoNetworkClient = zentatoNetworkClient;
            _jsonSerializer = jsonSerializer;
        }

        public async Task<PublicationPackageItemsGetResponse> GetPublicationPackageItemsAsync(string serialNumber)
        {
            // Null or empty serial numbers throw before the try block, so this argument error is
            // not logged; ArgumentNullException is used for the empty case too.
            if (string.IsNullOrEmpty(serialNumber)) throw new ArgumentNullException(nameof(serialNumber));

            try
            {
                GetPublicationsPackageResource resource = new GetPublicationsPackageResource(serialNumber);

                IRemoteResponse httpResponse = await _updateFunctionNetworkClient.SendRequestAsync(resource);

                // Any non-success status becomes a RemoteRequestException carrying the status
                // code; the catch below logs it with the serial number and rethrows it unchanged.
                if (!httpResponse.IsSuccessStatusCode)
                    throw new RemoteRequestException(httpResponse.StatusCode, "Error getting publication package items");

                return _jsonSerializer.Deserialize<PublicationPackageItemsGetResponse>(await httpResponse.Content.ReadAsStringAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception,
                       "Unexpected error getting publication package items for serial number {SerialNumber}",
                       serialNumber);

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Goes through the Zentato network client rather than the update function client used by
        /// the other methods here.
        /// </summary>
        public async Task<List<SystemPlugin>> GetSystemPluginsAsync(int productId)
        {
            try
            {
                GetSystemPluginsResource resource = new GetSystemPluginsResource(productId);

                IRemoteResponse httpResponse = await _zentatoNetworkClient.SendRequestAsync(resource);

                // A 404 is read as "no plugins for this product" and returns null instead of
                // throwing, so callers must handle null; other failures still throw.
                if (httpResponse.StatusCode == HttpStatusCode.NotFound)
                    return null;

                if (!httpResponse.IsSuccessStatusCode)
                    throw new RemoteRequestException(httpResponse.StatusCode, "Error getting system plugins");

                // The deserialized list of plugin responses is converted to SystemPlugin entities
                // before it is returned.
                return _jsonSerializer.Deserialize<List<SystemPluginGetResponse>>(await httpResponse.Content.ReadAsStringAsync()).MapToEntities();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error Getting sysmtem plugins");
                throw;
            }
        }

        public async Task<ServersGetResponse> GetPublicationsServersAsync(int publicationId, string serialNumber)
        {
            try
            {
                GetPublicationServersResource publicationsServersResource = new GetPublicationServersResource(publicationId, serialNumber);

                IRemoteResponse httpResponse = await _updateFunctionNetworkClient.SendRequestAsync(publicationsServersResource);

                // Failures are handled as in the package items lookup: non-success statuses throw,
                // are logged and are rethrown.
                if (!httpResponse.IsSuccessStatusCode)
                    throw new RemoteRequestException(httpResponse.StatusCode, "Error getting publication servers");

                return _jsonSerializer.Deserialize<ServersGetResponse>(await httpResponse.Content.ReadAsStringAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error Getting publication servers");
                throw;
            }
        }

        public async Task<ComponentTypeGetResponse> GetComponentTypeAsync(int componentId, string serialNumber)
        {
            try
            {
                GetComponentTypeResource componentTypeResource = new GetComponentTypeResource(componentId, serialNumber);

                IRemoteResponse httpResponse = await _updateFunctionNetworkClient.SendRequestAsync(componentTypeResource);

                // A failing status throws RemoteRequestException with the status code; there is no
                // 404 special case, so a missing component type also throws.
                if (!httpResponse.IsSuccessStatusCode)
                    throw new RemoteRequestException(httpResponse.StatusCode, "Error getting component types");

                return _jsonSerializer.Deserialize<ComponentTypeGetResponse>(await httpResponse.Content.ReadAsStringAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error getting component types");
                throw;
            }
        }

        public async Task<UpdatesPostResponse> PostUpdatesAsync(List<Updates> updates)
        {
            try
            {
                // Each Updates entry is copied, in input order, into a request holding its serial
                // number, date, component id, version, account id and library id.
                List<UpdatePostRequest> updatesPostRequestList = new List<UpdatePostRequest>();

                foreach (Updates update in updates)
                {
                    updatesPostRequestList.Add(
                    new UpdatePostRequest(update.SerialNumber,
                    update.UpdateDate,
                    update.ComponentId,
                    update.PublicationVersion,
                    update.AccountId,
                    update.LibraryId));
                }

                PostUpdatesResource postUpdatesResource = new PostUpdatesResource(
                updatesPostRequestList,
                _jsonSerializer);

                IRemoteResponse httpResponse = await _updateFunctionNetworkClient.SendRequestAsync(postUpdatesResource);

                // The status code is not checked here, so the body is deserialized whatever the
                // status: an error body is either parsed as an UpdatesPostResponse or fails into
                // the catch.
                return _jsonSerializer.Deserialize<UpdatesPostResponse>(await httpResponse.Content.ReadAsStringAsync());
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Error posting updates");
                // Any exception, including a null updates list failing in the loop, becomes an
                // UpdatesPostResponse with UnexpectedError and no payload, so callers get an error
                // result instead of an exception.
                return new UpdatesPostResponse(UpdatesErrors.UnexpectedError, null);
            }
        }

        public async Task PostHardwareInformationAsync(UserSystem userSystem)
        {
            try
            {
                // A null system is logged and skipped without contacting the server.
                if (userSystem is null)
                {
                    Log.Error("User system is null, cannot post hardware information.");
                    return;
                }

                PostHardwareInformationResource resource = new PostHardwareInformationResource(userSystem, _jsonSerializer);

                IRemoteResponse response = await _updateFunctionNetworkClient.SendRequestAsync(resource);

                // Only 200 counts as success; any other status, including other 2xx codes such as
                // 204, is logged with its body and then raised as HttpRequestException.
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    string responseContent = await response.Content.ReadAsStringAsync();
                    Log.Error("Failed to post hardware information. Status Code: {StatusCode}, Response: {ResponseContent}",
                        response.StatusCode,
                         responseContent);

                    // The handler just below catches this exception, so it is logged a second time
                    // and never leaves the method.
                    throw new HttpRequestException($"Error posting hardware information: {response.StatusCode}");
                }
            }
            catch (HttpRequestException e)
            {
                Log.Error(e, "Network error occurred while posting hardware information.");
            }
            catch (Exception e)
            {
                Log.Error(e, "Unexpected error posting hardware information.");
            }
        }
    }
}
