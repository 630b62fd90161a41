/*
 * Backs up the installed files an update is about to touch and can later roll them back.
 * BuildRestorationPoint clears old backup folders and copies each existing target file into a
 * mirror tree under ProgramData\UpdateRecovery\<LibraryId>. Every target is recorded as Added or
 * Overwriten, and Control.txt and RecoveryVersion.txt are written there.
 * RestoreFromRestorationPoint reads Control.txt back and, per entry, deletes files the update
 * added or copies backups over overwritten ones. Both raise OnChangeProgress through Invoke, so a
 * handler must be attached first or the loops throw NullReferenceException.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Windows.Markup;
using System.Collections.Generic;
using SelroLin.Components;
using SelroLin.Models;
using SelroLin.Models.Enums;
using SelroLin.Infrastructure.Enums;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.DomainEntities;
using Zentato.Safety.IO.Model;
using ZentatoVersion = Zentato.Safety.IO.Model.ZentatoVersion;
using Newtonsoft.Json;
using SelroLin.ExceptionHandler;
using SelroLin.ExceptionHandler.CustomExceptions;
using SelroLin.Resources;

namespace SelroLin.Infrastructure.Managers
{
    internal sealed class RestorationManager
    {
        /// <summary>
        /// Receives the total item count and the position of the item just handled.
        /// </summary>
        internal delegate void ProgressUpdate(int total, int current);

        #region Propriedades
        internal event ProgressUpdate OnChangeProgress;
        private DirectoryInfo _productDirectoryInfo;
        /// <summary>
        /// Entries are appended in processing order and never removed by this class;
        /// SaveControlFiles writes the whole list, so a second build on the same instance would
        /// include the first build's entries.
        /// </summary>
        private ICollection<RestorationFile> _restorationFiles;
        private DirectoryInfo _restorationDirectoryInfo;
        private ZentatoVersion _zentatoVersion;
        private readonly string _libraryId;
        #endregion

        #region Construtores
        /// <summary>
        /// Construtor da classe. Inicializa o diretório de restauração e a lista de arquivos de restauração.
        /// </summary>
        internal RestorationManager()
        {
            this._libraryId = AppInfo.GetInstance().GetData<string>("LibraryId");
            // The point lives on the system drive, separate from the product folder, with one
            // folder per LibraryId.
            this._restorationDirectoryInfo = new DirectoryInfo(Path.GetPathRoot(Environment.SystemDirectory) + @"\ProgramData\UpdateRecovery\" + this._libraryId);
            this._restorationFiles = new List<RestorationFile>();
            this._productDirectoryInfo = new DirectoryInfo(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName);
            this.OnChangeProgress = null;

            // The version file under Program\bin is read at construction, not when the control
            // files are saved.
            FileInfo fileVersion = new FileInfo(Path.Combine(this._productDirectoryInfo.FullName, @"Program\bin", "zentato.version"));
            this._zentatoVersion = new ZentatoVersion(fileVersion);
        }
        #endregion

        /// <summary>
        /// The folder of this library's restoration point.
        /// </summary>
        internal DirectoryInfo RestorationDirectory => this._restorationDirectoryInfo;

        #region Métodos Públicos
        /// <summary>
        /// Constrói um ponto de restauração a partir dos componentes de uma atualização.
        /// </summary>
        internal void BuildRestorationPoint(InstallationData installationData)
        {
            // Three stages, each with its own error message. A failure while copying or saving
            // deletes the partial restoration point before the restoration exception is thrown,
            // while a failure in the first cleanup only throws.
            try
            {
                this.DeleteOldRestorationDirectories();
            }
            catch (Exception ex)
            {
                LogService.WriteErrorLog(ex, "SelroLin - DeleteOldRestorationDirectories");
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToBuildRestorationPoint} {UpdateResources.ErrorDeleteOldRestorationPoint}", ex);
            }

            try
            {
                this.CopyFilesToRestorationPoint(installationData);
            }
            catch (Exception ex)
            {
                LogService.WriteErrorLog(ex, "SelroLin - CopyFilesToRestorationPoint");
                this.DeleteOldRestorationDirectories();
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToBuildRestorationPoint} {UpdateResources.ErrorCopyFilesToRestorationPoint}", ex);
            }

            try
            {
                this.SaveControlFiles();
            }
            catch (Exception ex)
            {
                LogService.WriteErrorLog(ex, "SelroLin - SaveFilesToRestorationControlJson");
                this.DeleteOldRestorationDirectories();
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToBuildRestorationPoint} {UpdateResources.ErrorSaveFilesToRestorationJson}", ex);
            }
        }

        /// <summary>
        /// Recupera arquivos do ponto de restauração.
        /// </summary>
        internal void RestoreFromRestorationPoint(DirectoryInfo directoryInfo)
        {
            List<RestorationFile> files = new List<RestorationFile>();

            try
            {
                // If Control.txt deserializes to null, ?. yields null here, and
                // CopyFilesFromRestorationPoint rejects it with its null-or-empty exception.
                files = this.ReadRestorationControlJson(directoryInfo)?.ToList();
            }
            catch (Exception ex)
            {
                LogService.WriteErrorLog(ex, "SelroLin - ReadRestorationControlJson");
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToRecoverFromRestorationPoint} {UpdateResources.ErrorReadFilesFromRestorationJson}", ex);
            }

            try
            {
                this.CopyFilesFromRestorationPoint(files);
            }
            catch (Exception ex)
            {
                LogService.WriteErrorLog(ex, "SelroLin - CopyFilesFromRestorationPoint");
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToRecoverFromRestorationPoint} {UpdateResources.ErrorCopyFilesFromRestorationPoint}", ex);
            }
        }
        #endregion

        #region Métodos Privados
        private void CopyFilesToRestorationPoint(InstallationData installationData)
        {
            // Precondition: data must be present with at least one parameter, otherwise nothing is
            // backed up and the build stops.
            if(installationData == null || !installationData.Parameters.Any())
            {
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToBuildRestorationPoint} {UpdateResources.InstallationDataNullOrNotPopulated}");
            }               

            int total = installationData.Parameters.Count;

            foreach (InstallationParameter installationParameter in installationData.Parameters)
            {
                FileInfo originalFile = new FileInfo(installationParameter.Dest);
                // The relative folder drops the product path plus one separator, e.g. product
                // D:\Prod and target D:\Prod\Program\bin\a.dll give Program\bin. A target directly
                // in the product root has a directory shorter than the removed count, so Remove
                // throws.
                string relativePath = originalFile.Directory.FullName.Remove(0, this._productDirectoryInfo.FullName.Length + 1);
                
                this.CopyFileToRestorationPoint(originalFile, relativePath);
                
                // IndexOf is zero-based, so build progress runs from 0 to total-1, unlike restore
                // which adds 1; with duplicate parameters it reports the first match.
                int current = installationData.Parameters.IndexOf(installationParameter);
                OnChangeProgress.Invoke(total, current);
            }
        }

        private void CopyFileToRestorationPoint(FileInfo file, string relativePath)
        {
            string sourceFile = file.FullName;
            DirectoryInfo directoryInfo = new DirectoryInfo(Path.Combine(this._restorationDirectoryInfo.FullName, relativePath));
            string destFile = Path.Combine(directoryInfo.FullName, file.Name);

            // The entry is recorded before the existence check, so a target that does not exist
            // yet is listed as Added while nothing is copied for it.
            this.AddFileToRestorationList(file, sourceFile, destFile);

            if (file.Exists != true) return;

            if (!directoryInfo.Exists)
            {
                directoryInfo.Create();
            }

            File.Copy(sourceFile, destFile, true);
        }

        /// <summary>
        /// Deletes, recursively, both the legacy Recovery folder under the current working
        /// directory and this library's restoration folder.
        /// </summary>
        private void DeleteOldRestorationDirectories()
        {
            DirectoryInfo directoryOld = new DirectoryInfo(Path.Combine(Directory.GetCurrentDirectory(), "Recovery"));
            DirectoryInfo directoryNew = new DirectoryInfo(this._restorationDirectoryInfo.FullName);

            if (directoryOld.Exists)
            {
                directoryOld.Delete(true);
            }

            if (directoryNew.Exists)
            {
                directoryNew.Delete(true);
            }
        }        

        /// <summary>
        /// Existing files become Overwriten, with a backup to restore; missing ones become Added,
        /// to be deleted on rollback. The source is the installed path and destFile the backup
        /// path.
        /// </summary>
        private void AddFileToRestorationList(FileInfo file, string sourceFile, string destFile)
        {
            FileAction fileAction = FileAction.Added;
            if (file.Exists)
            {
                fileAction = FileAction.Overwriten;
            }

            this._restorationFiles.Add(new RestorationFile(file.Name, fileAction, sourceFile, destFile));
        }

        private void SaveControlFiles()
        {
            // Created here as well because a build whose targets were all missing copies nothing
            // and so never creates the folder.
            DirectoryInfo controlDirectory = new DirectoryInfo(Path.Combine(this._restorationDirectoryInfo.FullName));
            if (!controlDirectory.Exists)
            {
                controlDirectory.Create();
            }

            using (StreamWriter file = File.CreateText(Path.Combine(this._restorationDirectoryInfo.FullName, "RecoveryVersion.txt")))
            {
                JsonSerializer serializer = new JsonSerializer();
                // Writes one JSON string: a timestamp in dd.MM.yyyy HHmmss form followed directly,
                // with no separator, by Version.Revision.Compilation.
                serializer.Serialize(file, DateTime.Now.ToString("dd.MM.yyyy HHmmss") + 
                    string.Format("{0}.{1}.{2}", this._zentatoVersion.Version, this._zentatoVersion.Revision, this._zentatoVersion.Compilation));
            }

            using (StreamWriter file = File.CreateText(Path.Combine(this._restorationDirectoryInfo.FullName, "Control.txt")))
            {
                JsonSerializer serializer = new JsonSerializer();
                // Control.txt holds the full restoration list as JSON and is the only input
                // ReadRestorationControlJson uses.
                serializer.Serialize(file, this._restorationFiles);
            }
        }

        private ICollection<RestorationFile> ReadRestorationControlJson(DirectoryInfo directoryInfo)
        {
            // The folder is the caller's and need not be RestorationDirectory; a missing
            // Control.txt makes File.ReadAllText throw.
            return JsonConvert.DeserializeObject<ICollection<RestorationFile>>(File.ReadAllText(Path.Combine(directoryInfo.FullName, "Control.txt")));
        }

        private void CopyFilesFromRestorationPoint(List<RestorationFile> restorationFiles)
        {
            if (restorationFiles == null || !restorationFiles.Any())
            {
                throw new ZentatoRestorationException($"{UpdateResources.ErrorToRecoverFromRestorationPoint} {UpdateResources.RestorationFilesWasNullOrNoElements}");
            }

            int total = restorationFiles.Count;

            foreach (RestorationFile restorationFile in restorationFiles)
            {
                string sourceFile = restorationFile.Source;
                string destFile = restorationFile.Destiny;

                this.CopyFileFromRestorationPoint(restorationFile, sourceFile, destFile);

                // Adding 1 makes restore progress run from 1 to total.
                int current = restorationFiles.IndexOf(restorationFile) + 1;
                OnChangeProgress.Invoke(total, current);
            }
        }

        /// <summary>
        /// Rollback per entry: for Added the installed file (Source) is deleted; for Overwriten the
        /// backup (Destiny) is copied back over Source, recreating its folder if needed; any other
        /// action does nothing.
        /// </summary>
        private void CopyFileFromRestorationPoint(RestorationFile restorationFile, string sourceFile, string destFile)
        {
            if (restorationFile.Action == FileAction.Added)
            {
                File.Delete(sourceFile);
            }

            if (restorationFile.Action == FileAction.Overwriten)
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(sourceFile));
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }
                File.Copy(destFile, sourceFile, true);
            }
        }
        #endregion
    }
}
