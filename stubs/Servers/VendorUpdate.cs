// Stand-in for the vendor update service (v1/VendorUpdate): the component that a serial number
// publishes for a product and the publications of a product answer from the store's data; the
// questions whether a serial number, account or product may publish, download or update (the
// Authenticate calls) and the system's plugins (its rights of use) are licence checks and always
// refuse.
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers;

public static class VendorUpdate
{
    /// <summary>
    /// GET [prefix/]VendorUpdate/GetProductRelatedComponent?serialNumber=…&amp;productId=…: the item
    /// of [prefix/]VendorUpdate/ProductRelatedComponents.json with that SerialNumber and ProductId
    /// ({"SerialNumber":"SN-1","ProductId":7,"Name":"Cozinhas","ComponentId":12,"ComponentTypeId":2}), or 404.
    /// GET [prefix/]VendorUpdate/Publisher/PublicationsPackage?productId=…: the items of
    /// [prefix/]VendorUpdate/PublicationsPackages.json with that ProductId (PublicationPackageItems:
    /// {"ProductId":7,"PublicationId":41,"ComponentId":12,"BaseUrl":"http://127.0.0.1:10000/devstoreaccount1","RelativeUrl":"files",…}).
    /// POST …/VendorUpdate/{Publisher|Downloader|Update}/Authenticate and GET …/GetSystemPlugins: 403.
    /// </summary>
    public static void MapVendorUpdate(this WebApplication app, ResourceStore store)
    {
        app.MapGet("/{**path:regex(VendorUpdate/GetProductRelatedComponent$)}", (HttpContext context, string path) =>
            store.Find(Regex.Replace(path, "GetProductRelatedComponent$", "ProductRelatedComponents"), new()
            {
                ["SerialNumber"] = context.Request.Query["serialNumber"],
                ["ProductId"] = context.Request.Query["productId"]
            }).FirstOrDefault() is JsonNode item ? Results.Text(item.ToJsonString(), "application/json") : Results.NotFound());

        app.MapGet("/{**path:regex(VendorUpdate/Publisher/PublicationsPackage$)}", (HttpContext context, string path) =>
            Results.Text(new JsonArray(store.Find(Regex.Replace(path, "Publisher/PublicationsPackage$", "PublicationsPackages"),
                new() { ["ProductId"] = context.Request.Query["productId"] })).ToJsonString(), "application/json"));

        app.MapPost("/{**path:regex(VendorUpdate/(Publisher|Downloader|Update)/Authenticate$)}", () =>
            Results.Json(new { error = "licence_refused", error_description = "The update service refuses every licence." }, statusCode: 403));
        app.MapGet("/{**path:regex(VendorUpdate/GetSystemPlugins$)}", () =>
            Results.Json(new { error = "licence_refused", error_description = "The update service refuses every licence." }, statusCode: 403));
    }
}
