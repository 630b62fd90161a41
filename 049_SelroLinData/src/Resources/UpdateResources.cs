using System.Collections.Generic;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Model.HardwareInformation.Entities;
using SelroLin.Model.Results.DTOs;
using SelroLin.Model.Updates.DTOs;

namespace SelroLin.Data.Resources
{
    // The requests of the update service (UpdateFunctionNetworkClient) and the Zentato API.

    internal sealed class GetPublicationsPackageResource(string serialNumber)
        : GetResource($"v1/VendorUpdate/Update/PublicationsPackage?serialNumber={Escape(serialNumber)}");

    internal sealed class GetPublicationServersResource(int publicationId, string serialNumber)
        : GetResource($"v1/VendorUpdate/Update/Publications/{publicationId}/Servers?serialNumber={Escape(serialNumber)}");

    internal sealed class GetComponentTypeResource(int componentId, string serialNumber)
        : GetResource($"v1/VendorUpdate/Update/Components/{componentId}/ComponentType?serialNumber={Escape(serialNumber)}");

    internal sealed class GetSystemPluginsResource(int productId)
        : GetResource($"v1/Products/{productId}/SystemPlugins");

    internal sealed class GetReadContainerSasTokenResource(string containerName, string serialNumber)
        : GetResource($"v1/ProductUpdate/Containers/{Escape(containerName)}/Update/ReadSAS?serialNumber={Escape(serialNumber)}");

    internal sealed class GetUpdatesResource(string version, string applicationName)
        : GetResource($"v1/VendorUpdate/Update/ApplicationVersions/{Escape(applicationName)}?version={Escape(version)}");

    internal sealed class PostUpdatesResource(List<UpdatePostRequest> updates, IJsonSerializer jsonSerializer)
        : PostResource("v1/VendorUpdate/Update/Updates", updates, jsonSerializer);

    internal sealed class PostHardwareInformationResource(UserSystem userSystem, IJsonSerializer jsonSerializer)
        : PostResource("v1/VendorUpdate/Update/HardwareInformation", userSystem, jsonSerializer);

    internal sealed class PostUpdateAuthenticateResource(UpdateValidationRequest request, IJsonSerializer jsonSerializer)
        : PostResource("v1/VendorUpdate/Update/Authenticate", request, jsonSerializer);
}
