// Stand-in for the publication backend: a worker that reads the requests that the publisher puts
// in Azurite (the queue publicationrequests, each message a request id whose blob in the container
// publicationrequests lists the MD5s of its files, joined by ';'), answers each with the blob
// publicationdeltas/{request id}, the MD5s that the container files does not hold yet, and
// closes the request when the queue publicationdeltas brings "{request id};1" (applied) or
// "{request id};0" (cancelled). It answers at once: the publisher's own waits stay.
namespace Servers;

public static class PublicationBackend
{
    static readonly string[] Containers = ["files", "publicationslist", "publicationrequests", "publicationdeltas"];

    /// <summary>
    /// Makes the containers files, publicationslist, publicationrequests, publicationdeltas and
    /// the queues publicationrequests, publicationdeltas, then looks at both queues every half
    /// second. A delta that names no file is ";" (the publisher reads an empty or missing blob as
    /// no answer yet). Each request is kept in the store's PublicationRequests
    /// ({"PublicationRequestId":"…","Files":3,"Delta":1,"Status":"Delta"}), its Status then
    /// "Applied" or "Cancelled", when the request and delta blobs are deleted.
    /// </summary>
    public static void MapPublicationBackend(this WebApplication app, ResourceStore store)
    {
        var stop = app.Lifetime.ApplicationStopping;
        app.Lifetime.ApplicationStarted.Register(() => Task.Run(async () =>
        {
            var requests = Storage.Queue("publicationrequests");
            var deltas = Storage.Queue("publicationdeltas");
            var ready = false;
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    if (!ready)
                    {
                        foreach (var name in Containers)
                            await Storage.Container(name).CreateIfNotExistsAsync();
                        await requests.CreateIfNotExistsAsync();
                        await deltas.CreateIfNotExistsAsync();
                        ready = true;
                    }

                    foreach (var message in (await requests.ReceiveMessagesAsync(32)).Value)
                    {
                        var id = message.MessageText;
                        var md5s = (await Storage.Container("publicationrequests").GetBlobClient(id).DownloadContentAsync()).Value.Content.ToString().Split(';');
                        var missing = new List<string>();
                        foreach (var md5 in md5s)
                            if (!await Storage.Container("files").GetBlobClient(md5).ExistsAsync())
                                missing.Add(md5);
                        await Storage.Container("publicationdeltas").GetBlobClient(id).UploadAsync(BinaryData.FromString(missing.Count == 0 ? ";" : string.Join(';', missing)), true);
                        store.Put("PublicationRequests", new() { ["PublicationRequestId"] = id, ["Files"] = md5s.Length, ["Delta"] = missing.Count, ["Status"] = "Delta" });
                        await requests.DeleteMessageAsync(message.MessageId, message.PopReceipt);
                    }

                    foreach (var message in (await deltas.ReceiveMessagesAsync(32)).Value)
                    {
                        var (id, applied) = (message.MessageText.Split(';')[0], message.MessageText.EndsWith(";1"));
                        await Storage.Container("publicationrequests").DeleteBlobIfExistsAsync(id);
                        await Storage.Container("publicationdeltas").DeleteBlobIfExistsAsync(id);
                        var request = store.Find("PublicationRequests", new() { ["PublicationRequestId"] = id }).FirstOrDefault()?.AsObject()
                            ?? new() { ["PublicationRequestId"] = id };
                        request["Status"] = applied ? "Applied" : "Cancelled";
                        store.Put("PublicationRequests", request);
                        await deltas.DeleteMessageAsync(message.MessageId, message.PopReceipt);
                    }
                }
                catch (Exception e) when (!stop.IsCancellationRequested)
                {
                    // Azurite not started yet, or a request whose blob is gone: tried again.
                    Console.Error.WriteLine("publication backend: " + e.Message);
                }

                try
                {
                    await Task.Delay(500, stop);
                }
                catch (TaskCanceledException)
                {
                }
            }
        }));
    }
}
