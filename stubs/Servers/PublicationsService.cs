// Stand-in for the publications service's answers that the REST store cannot give as they are:
// the type of a component, the publisher's file constraints as a JSON string, the newer version of
// an application, and the service's root for a connection check.
using System.Text.Json.Nodes;

namespace Servers;

public static class PublicationsService
{
    /// <summary>
    /// GET [prefix/]PublicationsService/Components/{id}/ComponentType: the ComponentType of the item
    /// of [prefix/]PublicationsService/Components.json with that ComponentId
    /// ({"ComponentId":12,"ComponentTypeId":2,"ComponentType":{"ComponentTypeId":2,"Name":"System"}}), or 404.
    /// GET [prefix/]PublicationsService/Publisher/Config: the text of the data folder's
    /// [prefix/]PublicationsService/Publisher/Config.xml (the &lt;Constrains&gt; document) as a JSON
    /// string, or 404.
    /// GET [prefix/]PublicationsService/Applications/{name}/Updates?version=: the newest item of
    /// [prefix/]PublicationsService/Applications/{name}/Versions.json ({"Version":"2.0.0.0","FileUri":…})
    /// if it is newer than version, as {"HasNewVersion":true,"FileUri":…}, else {"HasNewVersion":false}.
    /// GET [prefix/]PublicationsService: 200, the service is up.
    /// </summary>
    public static void MapPublicationsService(this WebApplication app, ResourceStore store, string dataFolder)
    {
        app.MapGet("/{**path:regex(PublicationsService/Components/[^/]+/ComponentType$)}", (string path) =>
        {
            var parts = path.Split('/');
            return store.Find(string.Join('/', parts[..^2]), new() { ["ComponentId"] = parts[^2] }).FirstOrDefault()?["ComponentType"] is JsonNode type
                ? Results.Text(type.ToJsonString(), "application/json")
                : Results.NotFound();
        });

        app.MapGet("/{**path:regex(PublicationsService/Publisher/Config$)}", (string path) =>
        {
            var file = Path.Combine(dataFolder, path + ".xml");
            return File.Exists(file) ? Results.Json(File.ReadAllText(file)) : Results.NotFound();
        });

        app.MapGet("/{**path:regex(PublicationsService/Applications/[^/]+/Updates$)}", (string path, string version) =>
        {
            var newest = store.Find(path[..^"Updates".Length] + "Versions", []).MaxBy(v => Version.Parse((string)v["Version"]));
            return newest != null && Version.Parse((string)newest["Version"]) > Version.Parse(version)
                ? Results.Json(new { HasNewVersion = true, FileUri = (string)newest["FileUri"] })
                : Results.Json(new { HasNewVersion = false });
        });

        app.MapGet("/{**path:regex(PublicationsService$)}", () => Results.Ok());
    }
}
