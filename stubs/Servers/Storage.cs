// Stand-in for the product-update service's shared access signatures (v1/ProductUpdate): a token
// of Azurite, the blob and queue storage stand-in that .ci/run starts (account devstoreaccount1,
// blobs on 127.0.0.1:10000, queues on 127.0.0.1:10001), for one container or queue, which is made
// when it does not exist yet.
using Azure.Storage;
using Azure.Storage.Blobs;
using Azure.Storage.Queues;
using Azure.Storage.Sas;

namespace Servers;

public static class Storage
{
    // Azurite's account and its well-known key.
    public static readonly StorageSharedKeyCredential Key = new("devstoreaccount1",
        "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==");
    const string Blobs = "http://127.0.0.1:10000/devstoreaccount1/", Queues = "http://127.0.0.1:10001/devstoreaccount1/";
    const int Lifetime = 3600;

    public static BlobContainerClient Container(string name) => new(new Uri(Blobs + name), Key);

    public static QueueClient Queue(string name) =>
        new(new Uri(Queues + name), Key, new QueueClientOptions { MessageEncoding = QueueMessageEncoding.Base64 });

    /// <summary>
    /// GET …/ProductUpdate/Containers/{container}/{Publisher|Update|Downloader}/ReadSAS (read),
    /// …/Containers/{container}/Publisher/WriteSAS (create, write, add) and
    /// …/Queues/{queue}/Publisher/AddQueueSAS (add messages), whatever the query (serialNumber,
    /// componentId, accountId, productId): {"SasToken":"?sv=…&amp;sig=…","ContainerUri":"http://127.0.0.1:10000/devstoreaccount1/{container}","ExpiresIn":3600}.
    /// </summary>
    public static void MapStorage(this WebApplication app)
    {
        app.MapGet("/{**path:regex(ProductUpdate/Containers/[^/]+/(Publisher/(Read|Write)|Update/Read|Downloader/Read)SAS$)}", async (string path) =>
        {
            var parts = path.Split('/');
            var container = Container(parts[^3]);
            await container.CreateIfNotExistsAsync();
            var permissions = parts[^1] == "WriteSAS"
                ? BlobContainerSasPermissions.Create | BlobContainerSasPermissions.Write | BlobContainerSasPermissions.Add
                : BlobContainerSasPermissions.Read;
            return Token(container.Uri, container.GenerateSasUri(permissions, DateTimeOffset.UtcNow.AddSeconds(Lifetime)));
        });

        app.MapGet("/{**path:regex(ProductUpdate/Queues/[^/]+/Publisher/AddQueueSAS$)}", async (string path) =>
        {
            var queue = Queue(path.Split('/')[^3]);
            await queue.CreateIfNotExistsAsync();
            return Token(queue.Uri, queue.GenerateSasUri(QueueSasPermissions.Add, DateTimeOffset.UtcNow.AddSeconds(Lifetime)));
        });
    }

    /// <summary>
    /// Azurite serves blobs over http only, and 049's AzureManager asks for https: a read that
    /// comes in on the https port BlobsTls (.ci/run adds https://127.0.0.1:10443 to --urls) is passed
    /// on as it is to Azurite's blobs, and Azurite's answer back.
    /// </summary>
    public static void MapBlobsTls(this WebApplication app)
    {
        var client = new HttpClient();
        app.Use(async (context, next) =>
        {
            if (context.Connection.LocalPort != BlobsTls)
            {
                await next();
                return;
            }
            using var request = new HttpRequestMessage(new HttpMethod(context.Request.Method), "http://127.0.0.1:10000" + context.Request.Path + context.Request.QueryString);
            foreach (var header in context.Request.Headers.Where(h => h.Key != "Host"))
                request.Headers.TryAddWithoutValidation(header.Key, header.Value.ToArray());
            using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            context.Response.StatusCode = (int)response.StatusCode;
            foreach (var header in response.Headers.Concat(response.Content.Headers).Where(h => h.Key != "Transfer-Encoding"))
                context.Response.Headers[header.Key] = header.Value.ToArray();
            await response.Content.CopyToAsync(context.Response.Body);
        });
    }

    const int BlobsTls = 10443;

    static IResult Token(Uri resource, Uri signed) =>
        Results.Json(new { SasToken = signed.Query, ContainerUri = resource.ToString(), ExpiresIn = Lifetime });
}
