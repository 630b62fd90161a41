/*
 * Lists system component files the way the base listing does, with two changes to the per-folder
 * step. It first runs the component's invalid-file filter on each folder's file list, and for
 * BData systems it leaves out files whose extension BDataHelper recognises. Folder traversal,
 * progress totals and entry creation come unchanged from ControlListProcess.
 */
using Zentato.Publication.Entities;
using Zentato.Publication.Helpers;
using SelroLin.Components.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using SymeZa.MD5;
using Zentato.Publication.Extensions;

namespace Zentato.Publication.Process
{
    public class SystemControlListProcess : ControlListProcess
    {
        #region Attributes

        /// <summary>
        /// When true, files with a BData extension are left out of the result.
        /// </summary>
        bool _isBDataSystem;
        /// <summary>
        /// Passed to the config helper to select which system files count as invalid.
        /// </summary>
        int _componentId;

        #endregion Attributes

        #region Constructor

        public SystemControlListProcess(
                BackgroundWorker worker,
                DoWorkEventArgs e,
                PublicationProgressInfo progressInfo,
                bool isBDataSystem,
                int componentId) : base(worker, e, progressInfo)
        {
            _isBDataSystem = isBDataSystem;
            _componentId = componentId;
        }

        #endregion

        #region Overrides

        protected override List<ComponentFile> GetControlFilesAsync(List<FileInfo> files)
        {
            var result = new List<ComponentFile>();
            // Runs on the same list the loop iterates, before the loop starts, so any entries it
            // removes are neither reported nor listed.
            ConfigFileHelper.GetInstance().RemoveInvalidSystemFiles(_componentId, files, false, null);

            foreach (var file in files)
            {
                if (_worker.CancellationPending)
                {
                    _eventWorker.Cancel = true;
                    return result;
                }

                // Progress is reported before the BData check, so skipped files still advance the
                // counter. This matches the base total, which counted them.
                _worker.ReportProgress(_progressInfo, file);

                try
                {
                    if (_isBDataSystem && BDataHelper.IsBDataExtension(file.Extension))
                    {
                        continue;
                    }

                    var zippedFileName = $"{file.Name}.zip";
                    var relativePath = PathHelper.CombineUrl(
                            PathHelper.GetLastPath(_sourceFolder), PathHelper.GetRelativePath(_sourceFolder, Path.GetDirectoryName(file.FullName)));
                    var md5 = MD5.CalcularStringMD5(file.FullName);
                    result.Add(
                        CreateComponentFile(file.Name, zippedFileName, file.Length.ToString(), relativePath, md5));
                }
                catch (PathTooLongException e)
                {
                    throw new PathTooLongException("Caminho muito extenso: " + file.FullName, e);
                }
                catch (Exception ex)
                {
                    throw new Exception($"Failure in the process of copying files", ex);
                }
            }

            return result;
        }

        #endregion
    }
}
