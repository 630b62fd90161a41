using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Symeza.Cryptography;
using Zentato.Safety.IO.Configuration;
using Zentato.Safety.IO.Extensions;

namespace Zentato.Safety.IO.Services
{
    /// <summary>
    /// Encrypts the model-type files of a folder with a product version as the key. An encrypted
    /// file holds "." and the key on its first line, then the text as Cryptographer(key).Encrypt
    /// gives it, the form that SymeZa.XML.Nodo and FileDecryptor read.
    /// </summary>
    public class EncryptionService
    {
        private const string ENCRYPTEDMARK = ".";
        private const string ZIPEXTENSION = ".zip";

        private readonly string _key;

        public EncryptionService(string zentatoVersion)
        {
            if (string.IsNullOrEmpty(zentatoVersion))
            {
                throw new ArgumentException("The value cannot be null or empty", nameof(zentatoVersion));
            }

            _key = zentatoVersion;
        }

        /// <summary>
        /// Every file of the folder and its subfolders with an extension of EncryptionConfig;
        /// with zipped, the ".zip" of each such file (a media holds "a.group.zip" with "a.group"
        /// inside), encrypted inside the archive. Files already encrypted are left as they are.
        /// </summary>
        public void EncryptFiles(string path, bool zipped)
        {
            var extensions = zipped
                ? EncryptionConfig.FileExtensionsToEncrypt.Select(e => e + ZIPEXTENSION).ToArray()
                : EncryptionConfig.FileExtensionsToEncrypt;

            var files = new DirectoryInfo(path).GetFilesByExtensions(extensions);
            if (files == null) return;

            foreach (var file in files)
            {
                if (zipped)
                {
                    EncryptZippedFile(file);
                }
                else if (!file.IsEncrypted())
                {
                    File.WriteAllText(file.FullName, Encrypt(File.ReadAllText(file.FullName)));
                }
            }
        }

        private void EncryptZippedFile(FileInfo file)
        {
            using (var archive = new ZipArchive(file.Open(FileMode.Open, FileAccess.ReadWrite), ZipArchiveMode.Update))
            {
                foreach (var entry in archive.Entries.ToList())
                {
                    string text;
                    using (var reader = new StreamReader(entry.Open()))
                    {
                        text = reader.ReadToEnd();
                    }

                    if (text.StartsWith(ENCRYPTEDMARK)) continue;

                    var name = entry.FullName;
                    entry.Delete();
                    using (var writer = new StreamWriter(archive.CreateEntry(name).Open(), new UTF8Encoding(false)))
                    {
                        writer.Write(Encrypt(text));
                    }
                }
            }
        }

        private string Encrypt(string text)
        {
            return ENCRYPTEDMARK + _key + "\r\n" + new Cryptographer(_key).Encrypt(text);
        }
    }
}
