using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Zentato.Safety.IO.Components;
using Zentato.Safety.IO.Configuration;
using Zentato.Safety.IO.Extensions;

namespace Zentato.Safety.IO.Services
{
    /// <summary>
    /// Decrypts the encrypted model-type files of a folder and its subfolders, each with the key
    /// its own first line names.
    /// </summary>
    public class DecryptionService
    {
        private readonly BackgroundWorker _worker;
        private readonly DoWorkEventArgs _args;

        public DecryptionService()
        {
        }

        public DecryptionService(BackgroundWorker worker, DoWorkEventArgs args)
        {
            _worker = worker;
            _args = args;
        }

        public void DecryptFiles(string path)
        {
            foreach (var file in GetEncryptedFiles(path))
            {
                new FileDecryptor(file).Decrypt();
            }
        }

        /// <summary>
        /// Runs inside the worker given to the constructor: reports the percentage of files done
        /// after each one, and stops, marking the work cancelled, when cancellation is pending.
        /// </summary>
        public void DecryptFilesAsync(string path)
        {
            var files = GetEncryptedFiles(path);

            for (var i = 0; i < files.Count; i++)
            {
                if (_worker.CancellationPending)
                {
                    _args.Cancel = true;
                    return;
                }

                new FileDecryptor(files[i]).Decrypt();
                _worker.ReportProgress((i + 1) * 100 / files.Count);
            }
        }

        private static List<FileInfo> GetEncryptedFiles(string path)
        {
            var files = new DirectoryInfo(path).GetFilesByExtensions(EncryptionConfig.FileExtensionsToEncrypt);
            return files == null ? new List<FileInfo>() : files.Where(f => f.IsEncrypted()).ToList();
        }
    }
}
