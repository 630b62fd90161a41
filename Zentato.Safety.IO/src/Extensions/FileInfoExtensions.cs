using System;
using System.IO;
using System.Linq;
using SymeZa.XML;
using Zentato.Safety.IO.Configuration;

namespace Zentato.Safety.IO.Extensions
{
    public static class FileInfoExtensions
    {
        /// <summary>
        /// Only the model-type files of EncryptionConfig are ever encrypted; one is when its first
        /// line starts with "." (the encrypted form that SymeZa.XML.Nodo reads).
        /// </summary>
        public static bool IsEncrypted(this FileInfo file)
        {
            if (!file.Exists || !EncryptionConfig.FileExtensionsToEncrypt.Any(e => file.Name.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
            {
                return false;
            }

            return Nodo.CheckIfEncrypted(file.FullName);
        }
    }
}
