/*
 * Exchanges publication delta messages through blob storage and queues via AzureHelper.
 * InsertRequest stores the distinct MD5 values of the local files as a blob and queues the request
 * id. GetDelta then polls the delta blob for that id until it appears or time runs out, and turns
 * it into MD5-only entries. Finally, FinishDelta or CancelDelta queues the outcome.
 */
#region Usings

using Zentato.Publication.Entities;
using Zentato.Publication.Helpers;
using SelroLin.ExceptionHandler.CustomExceptions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;

#endregion Usings

namespace Zentato.Publication.Repositories {

    public class RequestDeltaRepository
    {
        #region Constants

        /// <summary>
        /// The queue and the blob use the same name for requests, and likewise for deltas.
        /// </summary>
        private const string QUEUE_REQUEST_NAME = "publicationrequests";

        private const string BLOB_REQUEST_NAME = "publicationrequests";

        private const string QUEUE_DELTA_NAME = "publicationdeltas";

        private const string BLOB_DELTA_NAME = "publicationdeltas";

        #endregion Constants

        #region Public methods

        /// <summary>
        /// Insere uma solicitação de delta para publicação.
        /// </summary>
        public static void InsertRequest(string requestId, List<ComponentFile> componentFiles, string serialNumber, int componentId)
        {
            try
            {
                // Duplicate MD5 values are kept once and joined with semicolons, so A, B, A gives
                // "A;B". An empty list makes Aggregate throw, which surfaces as
                // QueuesServiceException.
                var md5List =
                    componentFiles.GroupBy(e => e.MD5).Select(g => g.First().MD5)
                        .Aggregate((i, j) => i + ";" + j);

                var azureHelper = new AzureHelper(serialNumber, componentId);
                // The blob is written before the request id is queued, so its content already
                // exists when the message is added.
                azureHelper.UploadBlob(BLOB_REQUEST_NAME, requestId, md5List);
                azureHelper.AddMessage(QUEUE_REQUEST_NAME, requestId);
            }
            catch (Exception ex)
            {
                throw new QueuesServiceException($"Unable to insert the request {requestId}", ex);
            }
        }

        /// <summary>
        /// Aguarda o delta enviado pelo Cloud e retorna a lista de arquivos para o validador.
        /// </summary>
        public static List<ComponentFile> GetDelta(string requestId, BackgroundWorker worker, DoWorkEventArgs doWorkEventArgs, string serialNumber, int componentId)
        {
            // Returns null if the worker is cancelled and throws QueuesServiceException if no
            // delta arrives in time. Otherwise it returns one entry per MD5 value.
            var start = DateTime.Now;
            var azureHelper = new AzureHelper(serialNumber, componentId);

            var blobContentList = string.Empty;
            do
            {
                //Verifica se o usuário cancelou o validador.
                if (worker != null && worker.CancellationPending)
                {
                    doWorkEventArgs.Cancel = true;
                    return null;
                }

                // Aguarda 20 seg - Intervalo de verificação
                if (string.IsNullOrEmpty(blobContentList))
                {
                    // Runs on every pass, because the loop exits as soon as content is read. The
                    // first read therefore happens after 20 seconds, and later reads follow about
                    // every 20 seconds.
                    Thread.Sleep(new TimeSpan(0, 0, 20));
                }

                blobContentList = azureHelper.GetBlob(BLOB_DELTA_NAME, requestId);

                if (!string.IsNullOrEmpty(blobContentList))
                {
                    break;
                }

                // 7 min = Tempo máximo aguardando Delta
                var end = DateTime.Now;
                var totalMinutes = end.Subtract(start);
                // Stops once seven minutes have passed since the call began, which is after about
                // 21 reads.
                if (totalMinutes.Minutes >= 7)
                {
                    break;
                }
            } while (string.IsNullOrEmpty(blobContentList));

            if (string.IsNullOrEmpty(blobContentList))
            {
                throw new QueuesServiceException($"Unable to get the delta {requestId}");
            }

            // Only MD5 is filled in, so "A;B" yields two entries with MD5 values A and B.
            var lstComponentFileInfo =
                blobContentList.Split(';').Select(item => new ComponentFile { MD5 = item });

            if (lstComponentFileInfo == null)
            {
                lstComponentFileInfo = new List<ComponentFile>();
            }
            return lstComponentFileInfo.ToList();
        }

        /// <summary>
        /// Insere a confirmação de que o delta foi aplicado.
        /// </summary>
        public static void FinishDelta(string requestId, string serialNumber, int componentId)
        {
            var azureHelper = new AzureHelper(serialNumber, componentId);
            // The braces hold a literal, so request r42 sends "r42;1" to mark the delta as
            // applied; CancelDelta sends "r42;0".
            var delta = $"{requestId};{1}";
            azureHelper.AddMessage(QUEUE_DELTA_NAME, delta);
        }

        /// <summary>
        /// Insere a confirmação de que o delta não foi aplicado.
        /// </summary>
        public static void CancelDelta(string requestId, string serialNumber, int componentId)
        {
            var azureHelper = new AzureHelper(serialNumber, componentId);
            var delta = $"{requestId};{0}";
            azureHelper.AddMessage(QUEUE_DELTA_NAME, delta);
        }

        #endregion Public methods
    }
}
