/*
 * Creates, finds and packages an encrypted plugin control file for a publication.
 * CreatePluginsControlFile writes the file to a temp folder under a name equal to its own MD5 and
 * records it in the static PLUGINFILE. ZipCopyPluginsControl, CopyPluginsControl and
 * GetComponentFileInfo then use PLUGINFILE to find the file; ZipCopyPluginsControl and
 * GetComponentFileInfo fall back to PLUGINFILENAME when it is null. The two Fix methods re-encrypt
 * a component's existing plugin.data files, either to write a zipped upload copy or to set the
 * listed MD5.
 */
using Symeza.Cryptography;
using Zentato.Publication.Entities;
using SelroLin.Components.Helpers;
using SymeZa.MD5;
using SymeZa;
using System;
using System.Collections.Generic;
using System.IO;

namespace Zentato.Publication.Services
{
    public class PluginDataService
    {
        /// <summary>
        /// Temp folder shared by every method in this class.
        /// </summary>
        public static string BASETEMPFOLDER = Path.Combine(Path.GetTempPath(), "Publisher", "PluginControlData");

        public const string PLUGINFILENAME = "pluginsControl.data";
        public const string RELATIVEPATH = @"Program/Plugins";

        /// <summary>
        /// Only CreatePluginsControlFile sets this field. It points at the most recent file, so
        /// each call changes which file the copy methods use.
        /// </summary>
        public static FileInfo PLUGINFILE;

        public static ComponentFile CreatePluginsControlFile(string libraryId, List<string> pluginProductKeys)
        {
            if (!Directory.Exists(BASETEMPFOLDER))
            {
                Directory.CreateDirectory(BASETEMPFOLDER);
            }

            // A new GUID name gives a unique file to hold the encrypted content before its
            // checksum is known.
            string baseFileName = Path.Combine(BASETEMPFOLDER, Guid.NewGuid().ToString());

            if (File.Exists(baseFileName))
            {
                File.Delete(baseFileName);
            }

            var pluginDataControl = new SelroLin.Components.Helpers.PluginControl(libraryId, pluginProductKeys);

            Cryptographer cryptographer = new Cryptographer("<plugin-control-key>");
            cryptographer.WriteEncryptedFile(pluginDataControl.ToString(), baseFileName);

            // The final copy is named by its checksum, so the same encrypted bytes always map to
            // the same name, and an older file with that name is deleted first.
            string mD5 = MD5.CalcularStringMD5(baseFileName);

            string destinationFileName = Path.Combine(BASETEMPFOLDER, mD5);

            if(File.Exists(destinationFileName))
            {
                File.Delete(destinationFileName);
            }

            File.Copy(baseFileName, destinationFileName);

            string zippedName = PLUGINFILENAME + ".zip";

            // Length and MD5 describe the encrypted bytes, not the plain control text.
            PLUGINFILE = new FileInfo(destinationFileName);
            string lenght = PLUGINFILE.Length.ToString();

            // Name is the fixed PLUGINFILENAME even though the temp file is named by its MD5. The
            // entry is marked for update and as not yet uploaded.
            var file = new ComponentFile
            {
                FileIsToUpdate = true,
                Lenght = lenght,
                MD5 = mD5,
                Name = PLUGINFILENAME,
                RelativePath = RELATIVEPATH,
                Uploaded = false,
                ZippedName = zippedName
            };

            return file;
        }

        /// <summary>
        /// Zips the current control file into dest/Program/Plugins/pluginsControl.data.zip,
        /// creating that folder if needed.
        /// </summary>
        public static void ZipCopyPluginsControl(string dest)
        {
            dest = Path.Combine(dest, RELATIVEPATH);

            if (!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
            }

            // Reads the checksum-named file that CreatePluginsControlFile last wrote, and returns
            // silently when it is absent.
            string fileName = Path.Combine(BASETEMPFOLDER, PLUGINFILE == null ? PLUGINFILENAME : PLUGINFILE.Name);
            
            string destFile = Path.Combine(dest, PLUGINFILENAME + ".zip");

            if (!File.Exists(fileName))
            {
                return;
            }

            Zip.Compactar(fileName, destFile);
        }

        /// <summary>
        /// Copies the encrypted file, unzipped, to dest/Program/Plugins/pluginsControl.data.
        /// CreatePluginsControlFile must have run first, because PLUGINFILE is read here with no
        /// null fallback. File.Copy without overwrite throws if the target already exists.
        /// </summary>
        public static void CopyPluginsControl(string dest)
        {
            dest = Path.Combine(dest, RELATIVEPATH);

            if(!Directory.Exists(dest))
            {
                Directory.CreateDirectory(dest);
            }

            string fileName = Path.Combine(BASETEMPFOLDER, PLUGINFILE.Name);
            string destFile = Path.Combine(dest, PLUGINFILENAME);

            if (!File.Exists(fileName))
            {
                return;
            }

            File.Copy(fileName, destFile);
        }

        /// <summary>
        /// Rebuilds the ComponentFile entry from the file on disk, recomputing its MD5 and length.
        /// For the same file it gives the same values as CreatePluginsControlFile, and it throws
        /// FileNotFoundException when the file is missing.
        /// </summary>
        public static ComponentFile GetComponentFileInfo()
        {
            string baseFileName = Path.Combine(BASETEMPFOLDER, PLUGINFILE == null ? PLUGINFILENAME : PLUGINFILE.Name);
            if (!File.Exists(baseFileName))
            {
                throw new FileNotFoundException("Plugin Control not found", baseFileName);
            }

            string zippedName = PLUGINFILENAME + ".zip";

            string mD5 = MD5.CalcularStringMD5(baseFileName);

            FileInfo pluginFile = new FileInfo(baseFileName);

            string lenght = pluginFile.Length.ToString();

            var file = new ComponentFile
            {
                FileIsToUpdate = true,
                Lenght = lenght,
                MD5 = mD5,
                Name = PLUGINFILENAME,
                RelativePath = RELATIVEPATH,
                Uploaded = false,
                ZippedName = zippedName
            };

            return file;
        }
        
        /// <summary>
        /// For each entry named plugin.data, encrypts the plain text found under SourceFolder and
        /// zips the result into BasePath, using the entry's MD5 as the zip name. All other entries
        /// are left alone.
        /// </summary>
        public static void FixPluginFiles(ComponentFilesList componentInfo)
        {
            foreach (var componentFile in componentInfo.ComponentFiles)
            {

                if (componentFile.Name.Equals("plugin.data"))
                {
                    var cryptographer = new Cryptographer("<plugin-control-key>");

                    var destinationPath = Path.Combine(componentInfo.SourceFolder, componentFile.RelativePath, componentFile.Name);
                    var zipDestinationPath = Path.Combine(componentInfo.BasePath, componentFile.MD5);

                    FileInfo fileInfo = new FileInfo(destinationPath);
                    FileInfo tempFileInfo = new FileInfo(Path.Combine(Path.GetTempPath(), "PD", "plugin_zip.data"));

                    // The reader only reads the source. The encrypted copy goes to a temp file
                    // under PD, which is zipped and then deleted.
                    StreamReader sr = fileInfo.OpenText();
                    cryptographer.WriteEncryptedFile(sr.ReadToEnd(), tempFileInfo.FullName);

                    Zip.Compactar(tempFileInfo.FullName, zipDestinationPath);
                    sr.Close();
                    
                    File.Delete(tempFileInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Uses the same encryption as FixPluginFiles, but only to replace each plugin.data entry's
        /// MD5 with the checksum of the encrypted bytes. The listed MD5 then describes the
        /// encrypted content rather than the plain file.
        /// </summary>
        public static void FixEncryptPluginMD5(ComponentFilesList componentInfo)
        {
            foreach (var componentFile in componentInfo.ComponentFiles)
            {

                if (componentFile.Name.Equals("plugin.data"))
                {
                    var cryptographer = new Cryptographer("<plugin-control-key>");

                    var destinationPath = Path.Combine(componentInfo.SourceFolder, componentFile.RelativePath, componentFile.Name);
                    
                    FileInfo fileInfo = new FileInfo(destinationPath);
                    FileInfo tempFileInfo = new FileInfo(Path.Combine(Path.GetTempPath(), "PD", "plugin_md5.data"));

                    StreamReader sr = fileInfo.OpenText();
                    cryptographer.WriteEncryptedFile(sr.ReadToEnd(), tempFileInfo.FullName);

                    var calculatedMD5 = MD5.CalcularStringMD5(tempFileInfo.FullName);
                    sr.Close();                                      
                    File.Delete(tempFileInfo.FullName);
                    componentFile.MD5 = calculatedMD5;
                }
            }
        }
    }
}
