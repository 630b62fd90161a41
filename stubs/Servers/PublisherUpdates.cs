// Stand-in for the update service's answer whether a newer release of a program (the publisher)
// exists: it compares the version asked about with the releases kept in the store.
using System.Text.Json.Nodes;

namespace Servers;

public static class PublisherUpdates
{
    /// <summary>
    /// GET [prefix/]v1/Updates/Publisher?version=…&amp;applicationName=…: the highest release of the
    /// application in [prefix/]v1/Updates/Releases.json ({"ApplicationName":"Zentato Publisher",
    /// "Version":"2.1.0","FileUri":"http://127.0.0.1:5080/files/pub.zip"}) when it is newer:
    /// {"HasNewVersion":true,"FileUri":…}, else {"HasNewVersion":false}.
    /// </summary>
    public static void MapPublisherUpdates(this WebApplication app, ResourceStore store)
    {
        app.MapGet("/{**path:regex(v1/Updates/Publisher$)}", (HttpContext context, string path) =>
        {
            var current = Version.TryParse(context.Request.Query["version"], out var v) ? v : new Version(0, 0);
            var newest = store.Find(path[..^"Publisher".Length] + "Releases", new() { ["ApplicationName"] = context.Request.Query["applicationName"] })
                .Select(r => (Release: r, Version: Version.Parse((string)r["Version"])))
                .Where(r => r.Version > current).OrderByDescending(r => r.Version).FirstOrDefault();
            return Results.Json(newest.Release == null
                ? new JsonObject { ["HasNewVersion"] = false }
                : new JsonObject { ["HasNewVersion"] = true, ["FileUri"] = newest.Release["FileUri"]?.DeepClone() });
        });
    }
}
