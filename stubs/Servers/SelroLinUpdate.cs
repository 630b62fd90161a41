// Stand-in for the update service's answers to the updater's service layers (049's clients): the
// publications of a serial number, the servers of a publication, the type of a component, the
// installed updates and the updater's releases answer from the store's data; the licence
// validation of the activation service and the licence's last update are licence checks and always
// refuse. Products, licences, system plugins, hardware information, logs and deactivations are plain
// REST resources of the store.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers;

public static class SelroLinUpdate
{
    /// <summary>
    /// GET …/VendorUpdate/Update/PublicationsPackage?serialNumber=…: {"PublicationPackageItemGetResponse":[…]}, the
    /// items of …/VendorUpdate/Update/PublicationsPackages.json with that SerialNumber.
    /// GET …/VendorUpdate/Update/Publications/{id}/Servers: {"ServerGetResponse":[…]}, the items of
    /// …/VendorUpdate/Update/Servers.json ({"ServerId":1,"Uri":"https://…/devstoreaccount1","StorageList":"publicationslist","StorageFiles":"files"}).
    /// GET …/VendorUpdate/Update/Components/{id}/ComponentType: {"ComponentType":…}, the ComponentTypeId of the item of
    /// …/VendorUpdate/Update/Components.json with that ComponentId, or 404.
    /// POST …/VendorUpdate/Update/Updates: adds each posted update to …/VendorUpdate/Update/Updates.json, numbered, and
    /// answers {"UpdatesPostResponses":[…]}.
    /// GET …/VendorUpdate/Update/ApplicationVersions/{name}?version=…: the newest item of
    /// …/VendorUpdate/Update/ApplicationVersions.json with that ApplicationName, and whether it is newer than version.
    /// POST …/ActivationService/LicenseValidation: refused ("response":"Invalid"). PUT …/Licenses/LastUpdate: 403.
    /// </summary>
    public static void MapSelroLinUpdate(this WebApplication app, ResourceStore store)
    {
        app.MapGet("/{**path:regex(VendorUpdate/Update/PublicationsPackage$)}", (HttpContext context, string path) =>
            Results.Json(new { PublicationPackageItemGetResponse = store.Find(path + "s", new() { ["SerialNumber"] = context.Request.Query["serialNumber"] }) }));

        app.MapGet("/{**path:regex(VendorUpdate/Update/Publications/[^/]+/Servers$)}", (string path) =>
            Results.Json(new { ServerGetResponse = store.Find(Regex.Replace(path, "Publications/[^/]+/Servers$", "Servers"), new()) }));

        app.MapGet("/{**path:regex(VendorUpdate/Update/Components/[^/]+/ComponentType$)}", (string path) =>
        {
            var parts = path.Split('/');
            return store.Find(string.Join('/', parts[..^2]), new() { ["ComponentId"] = parts[^2] }).FirstOrDefault() is JsonNode item
                ? Results.Json(new { ComponentType = item["ComponentTypeId"]?.GetValue<int>() })
                : Results.Json(new { ComponentTypeErrors = "ComponentTypeNotFound" }, statusCode: 404);
        });

        app.MapPost("/{**path:regex(VendorUpdate/Update/Updates$)}", (string path, JsonArray updates) =>
        {
            var id = store.Find(path, new()).Length;
            foreach (var update in updates.OfType<JsonObject>())
            {
                update["Id"] = ++id;
                store.Put(path, (JsonObject)update.DeepClone());
            }
            return Results.Json(new { UpdatesPostResponses = updates });
        });

        app.MapGet("/{**path:regex(VendorUpdate/Update/ApplicationVersions/[^/]+$)}", (HttpContext context, string path) =>
        {
            var newest = store.Find(path[..path.LastIndexOf('/')], new() { ["ApplicationName"] = path[(path.LastIndexOf('/') + 1)..] })
                .MaxBy(r => Version.Parse((string)r["Version"]));
            if (newest == null)
                return Results.Json(new { ApplicationsVersionsErrors = "ApplicationVersionNotFound" });
            return Results.Json(new
            {
                HasNewVersion = Version.Parse((string)newest["Version"]) > Version.Parse(context.Request.Query["version"].FirstOrDefault() ?? "0.0"),
                Version = (string)newest["Version"],
                fileUri = (string)newest["fileUri"]
            });
        });

        app.MapPost("/{**path:regex(ActivationService/LicenseValidation$)}", () =>
            Results.Json(new { response = "Invalid", deactivate = false, pluginsResponse = new { deactivatePlugins = false } }));
        app.MapPut("/{**path:regex(Licenses/LastUpdate$)}", () =>
            Results.Json(new { error = "licence_refused", error_description = "The licences service refuses every licence." }, statusCode: 403));
    }
}
