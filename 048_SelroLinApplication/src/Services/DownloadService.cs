/*
 * Downloads the files of an update package from a list of storage servers into a temporary product
 * folder, then copies duplicate files locally instead of downloading them again.
 * DownloadBootstrapAsync drives the sequence: it clears existing items at the destination, hands
 * the remaining items to DownloadFilesAsync, and finally runs ReuseFiles. DownloadFilesAsync tries
 * each server for up to two rounds and calls DownloadAsync to fetch the items in parallel.
 * DownloadControlListsAsync separately fetches and unzips a publication's control list, decrypting
 * it when it does not load as plain data. Progress flows through one shared
 * UpdaterListProgressInfo to the optional ReportProgressAction, and cancellation goes through a
 * token source that DownloadFilesAsync replaces on each attempt and CancelDownloadProcess cancels.
 */
using Dasync.Collections;
using Symeza.Cryptography;
using SelroLin.Application.Abstractions;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Exceptions;
using SelroLin.Application.Exceptions.Errors;
using SelroLin.Application.Extensions;
using SelroLin.Data.Abstractions.Managers;
using SelroLin.Data.Abstractions.Repositories;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Components.Entities;
using SelroLin.Model.Download.Entities;
using SelroLin.Model.Exceptions.ValidationErrors;
using SelroLin.Model.Progress;
using SelroLin.Model.Publications.Entities;
using SelroLin.Model.Server.DTOs;
using SelroLin.Model.Server.Entities;
using SelroLin.Model.Updates.Entities;
using SelroLin.Model.Updates.Enums;
using SelroLin.Security.Providers;
using SymeZa;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace SelroLin.Application.Services
{
    /// <summary>
    /// Implementa as funcionalidades de download.
    /// </summary>
    internal class DownloadService : IDownloadService
    {
        private readonly UpdateConfig _updateConfig;
        private readonly IIOService _ioService;
        private readonly ISasRepository _sasRepository;
        private readonly IPublicationsRepository _publicationsRepository;
        private readonly IAzureManager _azureManager;
        /// <summary>
        /// Not readonly because DownloadFilesAsync swaps in a fresh source before each server
        /// attempt, so CancelDownloadProcess, ReuseFiles and DownloadAsync always act on the source
        /// of the current attempt.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Set by CancelDownloadProcess and cleared at the start of each attempt;
        /// DownloadFilesAsync reads it to treat a user's cancellation as a finished download rather
        /// than a failure.
        /// </summary>
        private bool _cancelledByUser;
        /// <summary>
        /// Shared between the parallel workers of DownloadAsync and the retry loop in
        /// DownloadFilesAsync; while non-null, workers that have not started yet cancel the token
        /// and return instead of downloading.
        /// </summary>
        private Exception _downloadAsyncException;

        /// <summary>
        /// A single progress object reused across all calls, so totals and the current item carry
        /// over from one step to the next until DownloadBootstrapAsync resets them.
        /// </summary>
        private UpdaterListProgressInfo _updaterListProgressInfo = new UpdaterListProgressInfo(0);
        private readonly SasTokenProvider _sasTokenProvider;

        /// <summary>
        /// Referencia para a action que irá
        /// encaminhar o progresso do download
        /// para quem consumir esse service.
        /// </summary>
        public Action<UpdaterListProgressInfo>? ReportProgressAction { get; private set; }

        private const string LISTS = "lists";
        private const string ZIPEXTENSION = ".zip";
        private const string CONTROLLIST = "ControlList.xml";
        private const string FILESCONTAINER = "files";

        /// <summary>
        /// Construtor recebendo dependencias como parametro.
        /// </summary>
        public DownloadService(UpdateConfig updateConfig, IIOService iOService, IPublicationsRepository publicationsRepository, ISasRepository sasRepository, IAzureManager azureManager)
        {
            _updateConfig = updateConfig;
            _ioService = iOService;
            _publicationsRepository = publicationsRepository;
            _sasRepository = sasRepository;
            _azureManager = azureManager;
            _cancellationTokenSource = new CancellationTokenSource();
            // The token provider serves only the files container; control lists use the
            // publications SAS token passed in by the caller of DownloadControlListsAsync.
            _sasTokenProvider = new SasTokenProvider(_sasRepository, _updateConfig, FILESCONTAINER);
        }

        /// <summary>
        /// Seta a action de report do progresso do download.
        /// </summary>
        /// <param name="action"> Action para passar as informações de progresso. </param>
        public void SetReportProgressAction(Action<UpdaterListProgressInfo> action)
        {
            ReportProgressAction = action;
        }

        /// <summary>
        /// Despite the name this is synchronous, and it accepts null, which turns reporting off
        /// because every report in this class goes through a null-conditional invoke.
        /// </summary>
        public void SetReportProgressActionAsync(Action<UpdaterListProgressInfo>? action)
        {
            ReportProgressAction = action;
        }

        /// <summary>
        /// Método assíncrono para informar as listas dos componentes.
        /// </summary>
        /// <param name="publicationPackageItem"> Publicação com as listas que serão baixadas. </param>
        /// <returns>A lista representada pelo tipo ComponentFilesList.</returns>
        public async Task<ComponentFilesList> DownloadControlListsAsync(PublicationPackageItem publicationPackageItem, List<Server> servers, string publicationsContainerSasToken)
        {
            // A fresh GUID folder per call keeps concurrent or repeated list downloads from
            // overwriting each other's zip and extracted XML.
            var guid = Guid.NewGuid().ToString();
            var tempFolder = Path.Combine(Path.GetTempPath(), LISTS, guid);

            if (!Directory.Exists(tempFolder))
            {
                Directory.CreateDirectory(tempFolder);
            }

            string fileName = CONTROLLIST + ZIPEXTENSION;

            var listPath = Path.Combine(tempFolder, fileName);

            Exception serverException = null;
            // Servers are tried in order and the first successful download stops the loop; the
            // error is kept only if every server fails, so only the last server's exception is
            // rethrown.
            foreach (var server in servers)
            {
                // Path.Combine can insert backslashes, hence the Replace; for example a Uri
                // "base", a StorageList "lists" and PublicationId 42 give "base/lists/42", with
                // the SAS token appended directly after it.
                var uri = Path.Combine(server.Uri, server.StorageList, publicationPackageItem.PublicationId.ToString()).Replace("\\", "/") + publicationsContainerSasToken;

                try
                {
                    await _azureManager.DownloadFileAsync(600, uri, listPath, _cancellationTokenSource.Token);
                    serverException = null;
                    break;
                }
                catch (Exception ex)
                { 
                    serverException = ex;
                }
            }

            if (serverException != null) throw serverException ;

            var controlListPath = Path.Combine(tempFolder, CONTROLLIST);

            // A stale ControlList.xml is removed before extraction so that Load cannot read an
            // older list if the archive fails to overwrite it.
            if (File.Exists(controlListPath))
            {
                File.Delete(controlListPath);
            }

            Zip.Descompactar(listPath, tempFolder);

            ComponentFilesList controlList = null!;

            try
            {
                // The first attempt reads the extracted file as plain data; any failure falls
                // through to the encrypted path, which decrypts the file, rewrites it in place as
                // XML and loads it again.
                controlList = _ioService.Load<ComponentFilesList>(controlListPath);
            }
            catch (Exception)
            {
                //Fallback para listas criptografadas
                XElement.Parse(new Cryptographer("PASSPHRASE_PLACEHOLDER").ReadEncryptedFile(controlListPath)).Save(controlListPath);
                controlList = _ioService.Load<ComponentFilesList>(controlListPath);
            }

            // Deleting recursively removes the zip, the extracted list and the GUID folder once
            // the list is in memory.
            Directory.Delete(tempFolder, true);

            return controlList;
        }

        /// <summary>
        /// Método para reutilizar itens que serão baixados em atualizações futuras, como por exemplo o revit instalado
        /// e publicações posteriores que tem uma grande quantidade de arquivos em comum.
        /// </summary>
        public void ReuseFiles(Dictionary<DownloadItem, IEnumerable<DownloadItem>> downloaderItemsToReuse, string destinationPath)
        {
            // Each key is an item already present on disk, and its File.FilePath is the copy
            // source; every item in the value gets its own copy at its own relative path,
            // overwriting any existing file.
            foreach (var downloaderItem in downloaderItemsToReuse)
            {
                foreach (var itemToReuse in downloaderItem.Value.ToList())
                {
                    // Checks the service's own token source, so CancelDownloadProcess stops the
                    // copying between files; a copy already in progress still finishes.
                    if (_cancellationTokenSource.IsCancellationRequested) return;

                    // Relative paths come from the package data, so the destination is checked to
                    // resolve under destinationPath before any directory is created or file
                    // written.
                    var destination = EnsureInsideFolder(destinationPath, PathExtensions.CombineUrl(destinationPath, itemToReuse.RelativePath, itemToReuse.Name));

                    if (!Directory.Exists(Path.GetDirectoryName(destination)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    }

                    File.Copy(downloaderItem.Key.File.FilePath, destination, true);

                    _updaterListProgressInfo.Progress(itemToReuse);
                    ReportProgressAction?.Invoke(_updaterListProgressInfo);
                }
            }
        }

        /// <summary>
        /// Runs the whole bootstrap download in the order PreparingProduct, Downloading and
        /// ReuseDownloadedFiles, reporting each step change; the caller's token source is checked
        /// between steps and is separate from the token source used inside the downloads.
        /// </summary>
        public async Task DownloadBootstrapAsync(UpdatePackage updatePackage, List<Server> publicationServer, int totalFiles, CancellationTokenSource cancellationTokenSource)
        {
            // Both totals are reset and the counter set to zero, since the progress object is
            // shared with earlier runs.
            _updaterListProgressInfo.SetTotalItems(updatePackage.TotalFilesCount);
            _updaterListProgressInfo.SetCurrentItem(0);

            var downloaderItemsToDownload = updatePackage.ItemsToDownload.ToList();

            _updaterListProgressInfo.SetUpdateStep(eUpdateSteps.PreparingProduct);
            _updaterListProgressInfo.SetTotalFiles(totalFiles);
            ReportProgressAction?.Invoke(_updaterListProgressInfo);
            // Existing copies at the destination are handled before downloading, so every later
            // file write lands on a prepared folder.
            _ioService.RemoveExistingDownloaderItemsOnDestination(downloaderItemsToDownload, _updateConfig.ProductTempPath, cancellationTokenSource);

            if (cancellationTokenSource.IsCancellationRequested) return;

            _updaterListProgressInfo.SetUpdateStep(eUpdateSteps.Downloading);
            ReportProgressAction?.Invoke(_updaterListProgressInfo);

            if (downloaderItemsToDownload.Count > 0)
            {
                await DownloadFilesAsync(downloaderItemsToDownload, _updateConfig.ProductTempPath, publicationServer);
            }

            // Runs after the downloads because ReuseFiles copies from each key's File, which
            // DownloadAsync assigns only when an item finishes.
            updatePackage.SetDownloaderItemsToReuse(updatePackage.AllItems.ToList());

            if (cancellationTokenSource.IsCancellationRequested) return;

            _updaterListProgressInfo.SetUpdateStep(eUpdateSteps.ReuseDownloadedFiles);
            ReuseFiles(updatePackage.DownloaderFilesToReuse, _updateConfig.ProductTempPath);
        }

        /// <summary>
        /// Faz o download dos arquivos na lista informada no publicationLists
        /// com base no diretorio temporario informado.
        /// </summary>
        private async Task DownloadFilesAsync(List<DownloadItem> downloaderItems, string destinationPath, List<Server> servers)
        {
            try
            {
                var aggregateEx = new List<Exception>();

                // Starting at 1 with the test tries < 3 gives two full rounds over the server
                // list; a success or a user's cancellation sets downloaded and ends both loops.
                var tries = 1;
                var downloaded = false;
                while (tries < 3 && !downloaded)
                {
                    foreach (var server in servers)
                    {
                        // Every item is pointed at the current server before the attempt; items
                        // already marked Downloaded are skipped in DownloadAsync, so a later
                        // server only fetches what is still missing.
                        downloaderItems.ForEach(D =>
                        {
                            D.SetBaseUrl(server.Uri);
                            D.SetRelativeUrl(server.StorageFiles);
                        });

                        try
                        {
                            // A new token source per attempt, because a source cancelled by a
                            // failed worker cannot be reset and would abort the next server at
                            // once.
                            _cancellationTokenSource = new CancellationTokenSource();
                            _cancelledByUser = false;
                            _downloadAsyncException = null;
                            await DownloadAsync(downloaderItems, destinationPath, server);
                            _downloadAsyncException = null;
                            downloaded = true;
                            break;
                        }
                        catch (OperationCanceledException)
                        {
                            // A cancellation here counts as success when it was requested by the
                            // user or when no worker recorded an error; otherwise this server
                            // counts as failed and the loop moves on.
                            if (!_cancellationTokenSource.IsCancellationRequested && _cancelledByUser)
                            {
                                _downloadAsyncException = null;
                                downloaded = true;
                                break;
                            }

                            if (_downloadAsyncException is null)
                            {
                                _downloadAsyncException = null;
                                downloaded = true;
                                break;
                            }

                            downloaded = false;
                            _downloadAsyncException = null;
                        }
                        catch (Exception ex)
                        {
                            // The items' downloads wrap a user's cancellation as a download error.
                            if (_cancelledByUser)
                            {
                                _downloadAsyncException = null;
                                downloaded = true;
                                break;
                            }

                            // Errors accumulate across all servers and rounds, so the
                            // AggregateException finally thrown lists each failed attempt in
                            // order.
                            aggregateEx.Add(ex);
                            _downloadAsyncException = new AggregateException(aggregateEx);
                            downloaded = false;
                        }
                    }

                    tries++;
                }

                if (_downloadAsyncException is not null)
                    throw _downloadAsyncException;
            }
            catch (Exception ex)
            {
                // Every failure, including the aggregate built above, leaves this method as a
                // CustomException carrying ErrorDownloadingFiles.
                throw new CustomException<DownloadErrors>(DownloadErrors.ErrorDownloadingFiles, ex);
            }
        }

        /// <summary>
        /// Cancela o download.
        /// </summary>
        public void CancelDownloadProcess()
        {
            // Cancelling first makes the running workers stop at their next token check, and the
            // flag tells DownloadFilesAsync not to retry.
            _cancellationTokenSource.Cancel();
            _cancelledByUser = true;
        }

        /// <summary>
        /// Faz o download da lista informada no parametro Publication Lists.
        /// </summary>
        /// <param name="destinationPath"> Caminho de destino.</param>
        public async Task DownloadAsync(List<DownloadItem> downloaderItems, string destinationPath, Server? server = null)
        {
            _downloadAsyncException = null;

            // Items run concurrently through Dasync's ParallelForEachAsync; each worker checks the
            // shared error and the token both before and after its transfer, so one failure or a
            // cancellation stops the items that have not finished.
            await downloaderItems.ParallelForEachAsync(async downloaderItem =>
            {
                if (downloaderItem.Downloaded)
                    return;

                if (_downloadAsyncException is not null)
                {
                    _cancellationTokenSource.Cancel();
                    return;
                }

                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    return;
                }

                // Progress is reported when an item starts, not when it completes, so the counter
                // can run ahead of the files actually on disk.
                _updaterListProgressInfo.Progress(downloaderItem);
                ReportProgressAction?.Invoke(_updaterListProgressInfo);

                var sasToken = await _sasTokenProvider.GetSasTokenAsync();
                // Blobs are addressed by the item's MD5 rather than its name, so files with
                // identical content map to the same remote object.
                var uri = downloaderItem.BaseUrl + "/" + downloaderItem.RelativeUrl + "/" + downloaderItem.MD5 + sasToken;

                var destination = EnsureInsideFolder(destinationPath, PathExtensions.CombineUrl(destinationPath, downloaderItem.RelativePath, downloaderItem.Name));

                try
                {
                    await _azureManager.DownloadFileAsync(600, uri, destination, _cancellationTokenSource.Token);
                }
                catch(Exception ex) //SAS Expirado!
                {
                    // Only an expired SAS token earns a single retry with a freshly requested
                    // token; any other error is wrapped and ends this worker.
                    if (ex.IsSasExpiredException())
                    {
                        sasToken = await _sasTokenProvider.GetSasTokenAsync();
                        uri = downloaderItem.BaseUrl + "/" + downloaderItem.RelativeUrl + "/" + downloaderItem.MD5 + sasToken;
                    }
                    else
                    {
                        throw new CustomException<DownloadErrors>(DownloadErrors.ErrorDownloadingFiles, ex);
                    }

                    await _azureManager.DownloadFileAsync(600, uri, destination, _cancellationTokenSource.Token);
                }

                if (_downloadAsyncException is not null)
                {
                    _cancellationTokenSource.Cancel();
                    return;
                }

                // A cancellation that arrives during the transfer prevents the item from being
                // marked as downloaded, so a later attempt fetches it again.
                if (_cancellationTokenSource.IsCancellationRequested)
                {
                    _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    return;
                }

                downloaderItem.SetDownloaded(true);
                // The DownloadFile recorded here is what ReuseFiles later uses as the copy source
                // for duplicate items.
                downloaderItem.SetFile(new DownloadFile(destinationPath, PathExtensions.CombineUrl(destinationPath, downloaderItem.RelativePath, downloaderItem.Name), downloaderItem));
            });
        }

        /// <summary>
        /// Asks the repository for the servers of one publication using this installation's serial
        /// number, and turns a reported server error into a CustomException whose inner message is
        /// that error's value; otherwise it maps each response entry to a Server.
        /// </summary>
        public async Task<List<Server>> GetPublicationServersAsync(int publicationId)
        {
            var resposta = await _publicationsRepository.GetPublicationsServersAsync(publicationId, _updateConfig.SerialNumber);

            if (resposta.ServerErrors is not null)
            {
                throw new CustomException<ServerErrors>(ServerErrors.Undefined, new Exception(resposta.ServerErrors.Value.ToString()));
            }

            return resposta.ServerGetResponse.Select(s => new Server(s)).ToList();
        }

        private static string EnsureInsideFolder(string basePath, string path)
        {
            // An empty base path falls back to the current directory, and both sides are made
            // absolute, so "..\\" segments are resolved before the comparison.
            var root = Path.GetFullPath(string.IsNullOrEmpty(basePath) ? "." : basePath);
            // The trailing separator stops a sibling folder from passing the prefix test: with
            // root "C:\\tmp\\", the path "C:\\tmp2\\a" is rejected, while without the separator
            // "C:\\tmp" would match it.
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;

            var fullPath = Path.GetFullPath(path);
            if (!fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                throw new InvalidDataException("File path is outside the destination folder: " + path);

            // Returns the path as given, not the resolved full path, so callers keep the form they
            // built.
            return path;
        }

        /// <summary>
        /// Repoints a single item at another server using the same two setters that
        /// DownloadFilesAsync applies to every item before each attempt.
        /// </summary>
        private void ChangeRetrievalStorage(DownloadItem downloaderItem, Server server)
        {
            downloaderItem.SetBaseUrl(server.Uri);
            downloaderItem.SetRelativeUrl(server.StorageFiles);
        }
    }
}
