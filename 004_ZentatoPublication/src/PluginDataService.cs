/*
 * Produces and places the encrypted plugin control file used by published media.
 * CreatePluginsControlFile writes the encrypted data for a library and its plugin keys into a temp
 * folder, names the copy after its hash and remembers it in the static PLUGINFILE. The zip, copy
 * and file-info methods later read that remembered file. The two Fix methods re-encrypt each
 * "plugin.data" file of a component, either zipping it into the base path or updating its MD5
 * entry.
 */
using Symeza.Cryptography;
using Zentato.Publication.Components.Process;
using Zentato.Publication.Entities;
using SelroLin.Components.Helpers;
using SymeZa;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zentato.Publication
{
    public class PluginDataService
    {
        public const string PLUGINFILENAME = "pluginsControl.data";
        public const string RELATIVEPATH = "Program/Plugins";

        /// <summary>
        /// Shared across calls: set only by CreatePluginsControlFile and read by the methods that
        /// copy, zip or describe the control file.
        /// </summary>
        public static System.IO.FileInfo PLUGINFILE;
        public static string BASETEMPFOLDER = System.IO.Path.Combine(System.IO.Path.GetTempPath(),  "Publisher", "PluginControlData");

        public static ComponentFile CreatePluginsControlFile(string libraryId, List<string> pluginProductKeys)
        {
            if (!Directory.Exists(BASETEMPFOLDER))
            {
                Directory.CreateDirectory(BASETEMPFOLDER);
            }

            // A fresh GUID name keeps each new control file apart from earlier ones in the shared
            // temp folder.
            string tempFilePath = Path.Combine(BASETEMPFOLDER, Guid.NewGuid().ToString());
            if (File.Exists(tempFilePath))
            {
                File.Delete(tempFilePath);
            }
            PluginControl pluginControl = new PluginControl(libraryId, pluginProductKeys);

            Cryptographer encryptor = new Cryptographer("<PLUGIN_ENCRYPTION_KEY>");
            encryptor.WriteEncryptedFile(pluginControl.ToString(), tempFilePath);

            // The value CalcularStringMD5 returns for the temp file becomes both the file name of
            // the copy and the MD5 in the returned entry.
            string plugingHash = SymeZa.MD5.MD5.CalcularStringMD5(tempFilePath);

            string destTempFilePath = Path.Combine(BASETEMPFOLDER, plugingHash);
            // File.Copy without overwrite throws IOException if the target exists, so an earlier
            // copy with the same name is deleted first.
            if (File.Exists(destTempFilePath))
            {
                File.Delete(destTempFilePath);
            }
            System.IO.File.Copy(tempFilePath, destTempFilePath);

            string zippedName = PLUGINFILENAME + ".zip";

            PLUGINFILE = new System.IO.FileInfo(destTempFilePath);
            string PLUGINFILELENGHT = PLUGINFILE.Length.ToString();
            // Lenght carries the byte count of the hash-named copy as text, and the entry points
            // to "Program/Plugins" with the zip name "pluginsControl.data.zip".
            return new ComponentFile { FileIsToUpdate = true, Lenght = PLUGINFILELENGHT, MD5 = plugingHash, Name = PLUGINFILENAME, RelativePath = RELATIVEPATH, Uploaded = false, ZippedName = zippedName};
        }
        public static void ZipCopyPluginsControl(string dest)
        {
            dest = Path.Combine(dest, RELATIVEPATH);
            if (!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
            }

            // Reads the hash-named file that CreatePluginsControlFile last wrote,
            // and quietly does nothing when it is absent.
            String tempFilePath = Path.Combine(BASETEMPFOLDER, PLUGINFILE == null ? PLUGINFILENAME : PLUGINFILE.Name); 
            String destinatioFilePath = Path.Combine(dest, "pluginsControl.data.zip");

            if (!File.Exists(tempFilePath))
            {
                return;
            } 
            SymeZa.Zip.Compactar(tempFilePath, destinatioFilePath);
        }
        public static void CopyPluginsControl(string dest)
        {
            dest = Path.Combine(dest, RELATIVEPATH);
            if (!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
            }

            // PLUGINFILE must already be set by CreatePluginsControlFile, since its Name is read
            // here without a null check.
            string tempFilePath = Path.Combine(BASETEMPFOLDER, PLUGINFILE.Name);
            string destinatioFilePath = Path.Combine(dest, PLUGINFILENAME); 
            
            if (!File.Exists(tempFilePath))
            {
                return;
            }

            // The target must not already contain the control file, because this copy does not
            // overwrite.
            System.IO.File.Copy(tempFilePath, destinatioFilePath);
        }

        /// <summary>
        /// Unlike the copy methods, which return quietly when the temp file is absent, this one
        /// throws FileNotFoundException.
        /// </summary>
        public static ComponentFile GetComponentFileInfo()
        {
            string tempFilePath = Path.Combine(BASETEMPFOLDER, PLUGINFILE == null ? PLUGINFILENAME : PLUGINFILE.Name); 
           
            if (!File.Exists(tempFilePath))
            {
                throw new FileNotFoundException("Plugin Control not found", tempFilePath);
            }

            string zippedName = PLUGINFILENAME + ".zip";
            string plugingHash = SymeZa.MD5.MD5.CalcularStringMD5(tempFilePath);

            var pluginControlFile = new System.IO.FileInfo(tempFilePath);
            string plugindDestLenght = pluginControlFile.Length.ToString();
            return new ComponentFile { FileIsToUpdate = true, Lenght = plugindDestLenght, MD5 = plugingHash, Name = PLUGINFILENAME, RelativePath = RELATIVEPATH, Uploaded = false, ZippedName = zippedName };
        }
        /// <summary>
        /// For each "plugin.data" entry, encrypts the source file's text into a temp file and zips
        /// it into the base path under the entry's MD5 as the file name.
        /// </summary>
        public static void FixPluginFiles(ComponentFilesList componentInfo)
        {
            foreach (var item in componentInfo.ComponentFiles)
            {
                if (item.Name.Equals("plugin.data"))
                {
                    Cryptographer encryptor = new Cryptographer("<PLUGIN_ENCRYPTION_KEY>");
                    String path = Path.Combine(componentInfo.SourceFolder, item.RelativePath, item.Name);
                    String destinatioFilePath = Path.Combine(componentInfo.BasePath, item.MD5);

                    System.IO.FileInfo file2 = new System.IO.FileInfo(path);

                    System.IO.FileInfo tempFile = new System.IO.FileInfo(Path.Combine(System.IO.Path.GetTempPath(), "PD", "plugin_zip.data"));

                    StreamReader sr2 = file2.OpenText();
                    encryptor.WriteEncryptedFile(sr2.ReadToEnd(), tempFile.FullName);

                    Zip.Compactar(tempFile.FullName, destinatioFilePath);

                    // The reader is closed only after zipping and before the temp file is deleted.
                    sr2.Close();
                    System.IO.File.Delete(tempFile.FullName);
                }
            }
        }
        /// <summary>
        /// Sets each "plugin.data" entry's MD5 to the value computed for its encrypted temp form,
        /// so it matches what FixPluginFiles produces; the temp file is deleted afterwards.
        /// </summary>
        public static void FixEncryptPluginMD5(ComponentFilesList componentInfo)
        {
            foreach (var item in componentInfo.ComponentFiles)
            {
                if (item.Name.Equals("plugin.data"))
                {
                    Cryptographer encryptor = new Cryptographer("<PLUGIN_ENCRYPTION_KEY>");
                    System.IO.FileInfo file2 = new System.IO.FileInfo(Path.Combine(componentInfo.SourceFolder, item.RelativePath, item.Name));
                    System.IO.FileInfo tempFile = new System.IO.FileInfo(Path.Combine(System.IO.Path.GetTempPath(), "PD", "plugin_md5.data"));

                    StreamReader sr2 = file2.OpenText();
                    encryptor.WriteEncryptedFile(sr2.ReadToEnd(), tempFile.FullName);
                    string currentMD5 = SymeZa.MD5.MD5.CalcularStringMD5(tempFile.FullName);
                    sr2.Close();
                    System.IO.File.Delete(tempFile.FullName);

                    item.MD5 = currentMD5;
                }
            }
        }

    }
}
