using System;
using System.IO;
using SymeZa.XML;

namespace Zentato.Safety.IO.Components
{
    /// <summary>
    /// Writes an encrypted file back as its plain text, with the key that its first line names.
    /// A key that does not decrypt it throws a CryptographicException and leaves the file as it
    /// was.
    /// </summary>
    public class FileDecryptor
    {
        private readonly FileInfo _file;

        public FileDecryptor(FileInfo file)
        {
            _file = file ?? throw new ArgumentNullException(nameof(file));
        }

        public void Decrypt()
        {
            var text = Nodo.Decrypt(_file.FullName);
            File.WriteAllText(_file.FullName, text);
        }
    }
}
