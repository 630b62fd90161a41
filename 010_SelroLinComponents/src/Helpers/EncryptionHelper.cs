/*
 * Static entry points that run the external EncryptionService and DecryptionService over a media
 * folder's System subfolder. The encryption paths read a ZentatoVersion from a version file under
 * Program\bin and pass its string form to the service. A missing System folder or version file
 * makes them return silently. The three-argument EncryptFiles is the full refresh: it picks a
 * version file, copies a random sample of files from the installed tree into the work tree, then
 * decrypts the work tree's System folder and encrypts it again.
 */
using Zentato.Safety.IO.Configuration;
using Zentato.Safety.IO.Extensions;
using Zentato.Safety.IO.Helpers;
using Zentato.Safety.IO.Model;
using Zentato.Safety.IO.Services;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace SelroLin.Components.Helpers
{
    public static class EncryptionHelper
    {
        /// <summary>
        /// Uses the plain "zentato.version" file and calls EncryptFiles with false. The other
        /// overload reads the ".zip" variant and passes true. If System or the version file is
        /// missing, nothing happens.
        /// </summary>
        public static void EncryptUnzippedFiles(string mediaPath)
        {
            var systemPath = Path.Combine(mediaPath, "System");
            if (!Directory.Exists(systemPath)) return;

            var zentatoVersionFile = new FileInfo(Path.Combine(mediaPath, "Program\\bin\\zentato.version"));
            if (!zentatoVersionFile.Exists) return;

            var zentatoVersion = new ZentatoVersion(zentatoVersionFile);

            var service = new EncryptionService(zentatoVersion.ToString());

            service.EncryptFiles(systemPath, false);
        }

        public static void EncryptFiles(string mediaPath)
        {
            var systemPath = Path.Combine(mediaPath, "System");
            if (!Directory.Exists(systemPath)) return;

            var zentatoVersionFile = new FileInfo(Path.Combine(mediaPath, "Program\\bin\\zentato.version.zip"));
            if (!zentatoVersionFile.Exists) return;

            var zentatoVersion = new ZentatoVersion(zentatoVersionFile);

            var service = new EncryptionService(zentatoVersion.ToString());

            service.EncryptFiles(systemPath, true);
        }

        /// <summary>
        /// filesToReencrypt maps each copied file's name to its folder relative to zentatoPath, for
        /// example "System\data\". It stays empty when no version file is found. The copy runs
        /// before the decrypt, so the sampled files, which land under tempPath\System, are inside
        /// the folder that is decrypted and encrypted next.
        /// </summary>
        public static void EncryptFiles(string tempPath, string zentatoPath, out Dictionary<string, string> filesToReencrypt)
        {
            // Assigned first so that the out parameter is set even on the early return below.
            filesToReencrypt = new Dictionary<string, string>();

            var zentatoVersionFilePath = GetZentatoVersionFilePath(tempPath, zentatoPath);
            if (string.IsNullOrEmpty(zentatoVersionFilePath)) return;

            RenewEncryptFiles(tempPath, zentatoPath, out filesToReencrypt);

            var systemPath = Path.Combine(tempPath, "System");
            if (!Directory.Exists(systemPath)) return;

            DecryptyFiles(systemPath);

            var zentatoVersion = new ZentatoVersion(new FileInfo(zentatoVersionFilePath));

            var service = new EncryptionService(zentatoVersion.ToString());

            service.EncryptFiles(systemPath, false);
        }

        public static void DecryptyFiles(string systemPath)
        {
            if (string.IsNullOrEmpty(systemPath)) return;
            if (!Directory.Exists(systemPath)) return;

            var service = new DecryptionService();

            service.DecryptFiles(systemPath);
        }

        /// <summary>
        /// Makes the same checks as the overload above, then hands the worker and its event args to
        /// the service, which runs DecryptFilesAsync.
        /// </summary>
        public static void DecryptyFiles(string systemPath, BackgroundWorker worker, DoWorkEventArgs args)
        {
            if (string.IsNullOrEmpty(systemPath)) return;
            if (!Directory.Exists(systemPath)) return;

            var service = new DecryptionService(worker, args);

            service.DecryptFilesAsync(systemPath);
        }

        /// <summary>
        /// The work tree's version file takes priority over the installed one. An empty string
        /// tells the caller that neither exists.
        /// </summary>
        private static string GetZentatoVersionFilePath(string tempPath, string zentatoPath)
        {
            var filePath = string.Empty;

            filePath = Path.Combine(tempPath, "Program\\bin\\zentato.version");
            if (File.Exists(filePath)) return filePath;

            filePath = Path.Combine(zentatoPath, "Program\\bin\\zentato.version");
            if (File.Exists(filePath)) return filePath;

            return string.Empty;
        }

        /// <summary>
        /// Files are taken from zentatoPath\System, filtered by EncryptionConfig's extension list,
        /// and cut down by FileHelper.GetRandomFiles to the configured total.
        /// </summary>
        private static void RenewEncryptFiles(string tempPath, string zentatoPath, out Dictionary<string, string> filesToReencrypt)
        {
            filesToReencrypt = new Dictionary<string, string>();

            var systemDir = new DirectoryInfo(Path.Combine(zentatoPath, "System"));
            var files = systemDir.GetFilesByExtensions(EncryptionConfig.FileExtensionsToEncrypt);
            files = FileHelper.GetRandomFiles(files, EncryptionConfig.TotalFilesToEncrypt);

            if (files == null) return;

            foreach (var file in files)
            {
                // Keys are plain file names, so a second file with the same name in another folder
                // is skipped.
                if (filesToReencrypt.Keys.Any(k => k == file.Name)) continue;

                // Worked example: zentatoPath C:\Z and file C:\Z\System\a\f.dat give
                // \System\a\f.dat. Removing the name leaves \System\a\, and dropping the leading
                // separator gives System\a\.
                var relativePath = file.FullName.Replace(zentatoPath, "").Replace(file.Name, "").Remove(0, 1);
                var workFolder = Path.Combine(tempPath, relativePath);

                // A file already present in the work tree is kept as it is and is not listed for
                // re-encryption.
                if (File.Exists(Path.Combine(workFolder, file.Name))) continue;

                if (!Directory.Exists(workFolder))
                {
                    Directory.CreateDirectory(workFolder);
                }

                File.Copy(file.FullName, Path.Combine(workFolder, file.Name));

                filesToReencrypt.Add(file.Name, relativePath);
            }
        }
    }
}
