/*
 * Downloads a blob addressed by a URI to a local file. The destination is first widened to an
 * extended-length path on Windows and its directory is created. The blob is then streamed into the
 * file inside a timeout policy sized by the caller's budget, and any failure is logged and
 * rethrown as a download error.
 */
using Azure.Storage.Blobs;
using SelroLin.Data.Abstractions.Managers;
using SelroLin.Data.Abstractions.Serializers;
using SelroLin.Application.Extensions;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;

namespace SelroLin.Data.Manager
{
    public class AzureManager : IAzureManager
    {
        #region Props

        private readonly IJsonSerializer _jsonSerializer;

        #endregion Props

        #region Constructors

        public AzureManager(IJsonSerializer jsonSerializer)
        {
            _jsonSerializer = jsonSerializer;
        }

        #endregion Constructors

        #region Methods

        public async Task DownloadFileAsync(int timeoutBudget,
                                            string resourceUri,
                                            string destination,
                                            CancellationToken cancellationToken)
        {
            string longPathDestination = destination;

            try
            {
                // Convert to full path if not already
                if (!destination.StartsWith(@"\\?\") && Path.DirectorySeparatorChar == '\\')
                {
                    // This runs only with Windows-style separators: for example, destination
                    // downloads\a.zip with current directory C:\app becomes
                    // \\?\C:\app\downloads\a.zip.
                    longPathDestination = @"\\?\" + Path.GetFullPath(destination);
                }

                // Ensure directory exists
                if (!Directory.Exists(Path.GetDirectoryName(longPathDestination)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(longPathDestination)!);
                }

                // Replaces every occurrence of "http:" in the string, not just the scheme, so the
                // blob client connects over HTTPS.
                resourceUri = resourceUri.Replace("http:", "https:");

                BlobClient blob = new BlobClient(new Uri(resourceUri));

                await HttpPolicyHelper.GetTimeoutPolicyAsync(timeoutBudget).ExecuteAsync(async () =>
                {
                    // Use extended-length path to avoid MAX_PATH issues
                    using FileStream filesStream = File.Create(longPathDestination);

                    // File.Create truncates any existing file, so each run of the delegate starts
                    // from an empty file; the stream is disposed when the delegate ends.
                    await blob.DownloadToAsync(filesStream, cancellationToken);
                });
            }
            catch (Exception exception)
            {
                // Logs the URI only up to '?', which keeps the query string, where a SAS token can
                // travel, out of the log.
                Serilog.Log.Error(exception, "Unhandled error downloading file from {ResourceUri} to {Destination}", resourceUri.Split('?')[0], destination);
                // Every exception, including cancellation and timeouts, reaches callers as a
                // CustomException with DownloadErrors.UnhandledError and the original as its inner
                // exception.
                throw new CustomException<DownloadErrors>(DownloadErrors.UnhandledError, exception);
            }
        }

        #endregion Methods
    }
}
