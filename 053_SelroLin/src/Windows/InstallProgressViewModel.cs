/*
 * Installs a downloaded update on a BackgroundWorker and exposes its progress as bindable
 * properties. InstallUpdate points the worker at the folder pu_<libraryId> under the temp path.
 * DoWork then reads the "done" file there, may decrypt system files, builds a restoration point,
 * copies every listed file with retries, runs the post-copy fixes and writes install_done.xml.
 * Progress values of zero or more drive the bar, while -1 to -4 are signals that ProgressChanged
 * turns into phase changes or a retry prompt. Whatever the outcome, RunWorkerCompleted ends this
 * process, and it starts SelroLin.exe again first when the worker failed.
 */
using Polly;
using Symeza.DataAccess.Infrastructure;
using Zentato.Entities;
using Zentato.Entities.Enums;
using SelroLin.ControlsLibrary;
using SelroLin.ControlsLibrary.Infrastructure.Enums;
using SelroLin.ExceptionHandler;
using SelroLin.ExceptionHandler.CustomExceptions;
using SelroLin.Hardware.Models;
using SelroLin.Components;
using SelroLin.Components.Enums;
using SelroLin.Infrastructure;
using SelroLin.Infrastructure.App;
using SelroLin.Infrastructure.Helpers;
using SelroLin.Infrastructure.Managers;
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Xml.Linq;

namespace SelroLin.Windows
{
    public class InstallProgressViewModel : ObservableObject
    {
        /// <summary>
        /// Picks which message the next timer tick shows; it is flipped on every tick.
        /// </summary>
        private bool _changeMessage;
        private BackgroundWorker _worker;
        private string _tempPath;
        private bool _cancelled;
        private string _libraryId;
        /// <summary>
        /// Hand-off between the worker and the UI: after a failed copy round the worker waits on
        /// it, and ProgressChanged sets it once the user answers. It starts unsignalled so that
        /// this wait really blocks.
        /// </summary>
        private ManualResetEvent _semaphore;
        private const string DONE = "done";
        private const string SOURCE = "source";
        private const string VALUE = "value";
        private const string FLAGFILE = "install_done.xml";
        private const string MATERIALEXTENSION = "material";
        /// <summary>
        /// Set when the update carries a System\materials folder, and written as the GerarCache
        /// attribute of the flag file.
        /// </summary>
        private bool _hasMaterialsFile;
        private string _productName;
        private int _progressBarValue;
        private string _description;
        private string _status;
        private string _percentage;
        private bool _progressIsIndeterminate;

        /// <summary>
        /// Created signalled, so copying is not held back until another owner resets it. It is
        /// passed to KillZentatoProcessHelper.Start, which can therefore pause copying.
        /// </summary>
        public ManualResetEvent CopyFilesSemaphore { get; set; }

        public InstallProgressViewModel()
        {
            _progressBarValue = 0;
            _progressIsIndeterminate = false;
            _description = UpdateResources.InstallingUpdateDontShutDown;
            StartTimer();
            // Unsignalled, unlike CopyFilesSemaphore below, which must let copying run from the
            // start.
            _semaphore = new ManualResetEvent(false);
            CopyFilesSemaphore = new ManualResetEvent(true);
        }

        /// <summary>
        /// ProgressChanged and RunWorkerCompleted are raised through the synchronization context
        /// that is current when RunWorkerAsync runs. When this is called on the UI thread, they can
        /// show windows and set bound properties directly.
        /// </summary>
        public void InstallUpdate(string libraryId, string productName)
        {
            _libraryId = libraryId;
            // Example: libraryId "abc" gives <temp>\pu_abc, the folder that DoWork, the fixes,
            // CleanTempFolder and CreateUpdateFlag all use.
            _tempPath = Path.Combine(Path.GetTempPath(), $"pu_{libraryId}");
            ProductName = productName;
            // "1/3" is the first phase; ProgressChanged moves it to "2/3" and "3/3".
            Status = "1/3";
            _worker = new BackgroundWorker();
            _worker.DoWork += installWorker_DoWork;
            _worker.RunWorkerCompleted += installWorker_RunWorkerCompleted;
            _worker.ProgressChanged += installWorker_ProgressChanged;
            _worker.WorkerSupportsCancellation = true;
            _worker.WorkerReportsProgress = true;
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Non-negative values are bar percentages. Negative values are signals from DoWork: -1
        /// means four copy passes failed, -2 starts restoration, -3 starts copying, and -4 starts
        /// the finishing work, which has no percentage.
        /// </summary>
        private void installWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.ProgressPercentage >= 0)
            {
                ProgressBarValue = e.ProgressPercentage;
            }


            if (e.ProgressPercentage == -1)
            {
                var result = MessageWindow.Show(UpdateResources.ErrorInstallingUpdate,
                    "SelroLin",
                    eMessageType.YesNo, true,
                    UpdateResources.OK, UpdateResources.Cancel);

                // Anything but OK, including closing the dialog, cancels the install.
                if (!result.HasValue || !result.Value)
                {
                    _cancelled = true;
                    // CancelAsync runs before the event is set, so the worker sees
                    // CancellationPending as soon as its WaitOne returns and leaves the copy loop.
                    _worker.CancelAsync();
                    UpdateLogLocal.GetInstance().Register(eUpdateActions.UpdateCancelled, UpdateResources.UpdateCancelled, false, DateTime.Now.ToLongTimeString());
                }
                // Releases the waiting worker in both cases. After OK it starts a fresh round of
                // four passes.
                _semaphore.Set();
            }

            if (e.ProgressPercentage == -2)
            {
                Status = "2/3";
                // Clears the bar left at the previous phase's value so restoration starts from 0.
                // The value goes back through the worker, so it arrives as a normal
                // ProgressChanged.
                _worker.ReportProgress(0);
            }
            
            if (e.ProgressPercentage == -3)
            {
                Status = "3/3";
            }

            if (e.ProgressPercentage == -4)
            {
                Status = string.Empty;
                ProgressBarValue = 0;
                // The bar is set to zero before it turns indeterminate, so no stale percentage
                // stays visible.
                ProgressIsIndeterminate = true;
            }
        }

        /// <summary>
        /// An exception thrown in DoWork arrives here as e.Error. A cancelled run arrives with no
        /// error and with _cancelled set.
        /// </summary>
        private void installWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageWindow.Show(UpdateResources.ErrorInstallingUpdate2,
                    "SelroLin", eMessageType.Error, false, null, UpdateResources.OK);
                // Removes the done file. StartUpdate then starts SelroLin.exe and kills this
                // process; if that start fails, execution goes on below.
                DeleteDoneFile();
                StartUpdate();
            }
            else if(!_cancelled && !AppInfo.GetInstance().GetData<bool>("SilentMode"))
            {
                try
                {
                    if (AppInfo.GetInstance().GetData<bool>("OpenZentato"))
                    {
                        new Process().StartZentato(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName);
                    }
                }
                catch
                { }
            }

            UpdateLogLocal.GetInstance().Register(eUpdateActions.FinishInstallation, UpdateResources.FinishInstallation, true, DateTime.Now.ToLongTimeString());
            KillZentatoProcessHelper.CheckProcess = false;
            // Reached after success, after cancellation, or after a failed restart, so the process
            // ends here in each of those cases.
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// Runs on the worker thread. Every exception thrown here ends the work and reaches
        /// RunWorkerCompleted as e.Error.
        /// </summary>
        private void installWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            UpdateLogLocal.GetInstance().Register(eUpdateActions.StartInstallation, UpdateResources.StartInstallation, true, DateTime.Now.ToLongTimeString());

            KillCurrentZentatoExecutablesProcess();

            // Publisher stays in place when the lookup throws, so decryption still runs in that
            // case.
            eComponentType componentType = eComponentType.Publisher;

            try
            {
                componentType = DataProvider.GetInstance().GetComponentType();
            }
            catch
            { }

            // The done file lists each file to copy with a Copied flag. Without it, or with null
            // Parameters, the install stops with an error.
            string doneFilePath = Path.Combine(_tempPath, DONE);
            if (!File.Exists(doneFilePath))
            {
                throw new Exception("The Done file not found");
            }

            var installData = XmlObjectSerializer<InstallationData>.Load(doneFilePath);
            if (installData.Parameters == null)
            {
                throw new Exception("The content of Done file is corrupted");
            }

            if (HasSystemFilesToDecrypt(componentType, _tempPath))
            {
                string systemSource = installData.SystemSource != null ? installData.SystemSource : null;
                try
                {
                    UpdateLogLocal.GetInstance().Register(eUpdateActions.StartDecryptography, UpdateResources.StartDecryptography, true, DateTime.Now.ToLongTimeString());

                    SelroLin.Components.Helpers.EncryptionHelper.DecryptyFiles(systemSource, _worker, e);

                    UpdateLogLocal.GetInstance().Register(eUpdateActions.FinishDecryptography, UpdateResources.FinishDecryptography, true, DateTime.Now.ToLongTimeString());
                }
                catch (Exception ex)
                {
                    // " - 01" marks decryption failures; copy failures get " - 02".
                    throw new SelroLinException(UpdateResources.ErrorInstallingUpdates + " - 01", new Exception("Error while decrypting files", ex));
                }
            }

            UpdateRevision updateRevision = new UpdateRevision(_tempPath);
            // Check runs before any file is copied; Execute runs only after copying, in the
            // finishing block.
            updateRevision.Check();

            WardrobesBuilderFix fix = new WardrobesBuilderFix
            (
                _tempPath
            );
            fix.LoadInfo();

            _hasMaterialsFile = Directory.Exists(Path.Combine(_tempPath, "System\\materials"));

            // Enters phase 2/3. Restoration progress then arrives through
            // ReportRestorationProgress.
            _worker.ReportProgress(-2);

            RestorationManager restorationManager = new RestorationManager();

            restorationManager.OnChangeProgress += ReportRestorationProgress;

            // On failure the user chooses. Yes, or closing the dialog, continues without a
            // restoration point. No removes the done file and restarts the updater through
            // StartUpdate.
            try
            {
                restorationManager.BuildRestorationPoint(installData);
            }
            catch (Exception ex)
            {
                LogService.WriteErrorLog(ex, "SelroLin - CopyFilesToRestorationPoint");

                var result = MessageWindow.Show(string.Join(" ", new string[] { ex.Message, UpdateResources.ContinueWithoutRestoringPoint }), "SelroLin",
                     eMessageType.Error, true,
                     UpdateResources.Yes, UpdateResources.No);

                if (result.HasValue && !result.Value)
                {
                    DeleteDoneFile();
                    StartUpdate();
                }
            }

            try
            {
                _worker.ReportProgress(-3);

                UpdateLogLocal.GetInstance().Register(eUpdateActions.StartCopy, UpdateResources.StartCopy, true, DateTime.Now.ToLongTimeString());

                var success = false;
                var current = 0;
                // Each round has up to four CopyFiles passes, and each pass retries only the files
                // not yet Copied.
                do
                {
                    if (_worker.CancellationPending)
                    {
                        break;
                    }

                    current++;

                    success = CopyFiles(installData.Parameters);

                    // Saves the Copied flags after each pass, so a later run that finds this done
                    // file resumes with only the files still missing.
                    XmlObjectSerializer<InstallationData>.Save(installData, doneFilePath);

                    // After the fourth failed pass the worker raises -1 and blocks until the user
                    // answers in ProgressChanged.
                    if (!success && current >= 4)
                    {
                        _worker.ReportProgress(-1);
                        _semaphore.WaitOne();
                        if (_worker.CancellationPending)
                        {
                            break;
                        }
                        current = 0;
                        // A ManualResetEvent stays signalled; without this Reset, the next WaitOne
                        // would return at once.
                        _semaphore.Reset();
                    }
                }
                while (success == false && current < 4);


                // A cancelled run returns here and leaves the done file and the temp folder in
                // place.
                if(_worker.CancellationPending)
                {
                    return;
                }
                
                UpdateLogLocal.GetInstance().Register(eUpdateActions.FinishCopy, UpdateResources.FinishCopy, true, DateTime.Now.ToLongTimeString());
            }
            catch (Exception ex)
            {
                throw new SelroLinException(UpdateResources.ErrorInstallingUpdates + " - 02", ex);
            }

            // The done file is deleted only once the copy loop finished without cancellation.
            File.Delete(doneFilePath);

            // Exceptions in this block are swallowed, so the flag file below is still written.
            try
            {
                _worker.ReportProgress(-4);

                InstalledVersionHelper.SendDataToZentato();
                SendHardwareInformation();

                if (updateRevision.HasUpdateRevision)
                {
                    KillZentatoProcessHelper.CheckProcess = false;
                    updateRevision.Execute();
                }

                if (fix.CanExecute())
                {
                    fix.Execute();
                }

                // Runs before CleanTempFolder because ConnectFix, like the update revision and the
                // wardrobe fix, was given _tempPath.
                ExecuteFixes();

                CleanTempFolder();
            }
            catch
            { }

            // CleanTempFolder removed the temp folder; CreateUpdateFlag creates it again to hold
            // install_done.xml.
            CreateUpdateFlag();
        }

        private static void SendHardwareInformation()
        {
            var appInfo = AppInfo.GetInstance();

            UserSystem userSystem = new UserSystem(
                appInfo.UpdateConfig.SerialNumber,
                appInfo.UpdateConfig.ProductKey);

            DataProvider.GetInstance().PostHardwareInformation(userSystem);
        }

        /// <summary>
        /// Relative path, joined to the installed product folder both when killing executables and
        /// in the flag file.
        /// </summary>
        static string _programBinFolder = "Program\\bin\\";

        /// <summary>
        /// The Publisher and ManagerOne fixes get the selected components and the installed product
        /// folder; ConnectFix gets the update temp folder. They run in this order.
        /// </summary>
        private void ExecuteFixes()
        {
            DirectoryInfo symeZaDirectory = AppInfo.GetInstance().UpdateConfig.InstalledProductPath;
            List<PublicationPackageItem> selectedItems = AppInfo.GetInstance().GetData<List<PublicationPackageItem>>("SelectedComponents");

            PublisherFix publisherFix = new PublisherFix(selectedItems, symeZaDirectory);
            publisherFix.Execute();

            ManagerOneFix managerOneFix = new ManagerOneFix(selectedItems, symeZaDirectory);
            managerOneFix.Execute();

            ConnectFix connectFix = new ConnectFix(_tempPath);
            connectFix.Execute();            
        }

        /// <summary>
        /// Returns true only when every parameter is Copied, including files copied in earlier
        /// passes; an empty list gives true. A file that fails is logged and skipped, and the
        /// remaining files are still tried.
        /// </summary>
        private bool CopyFiles(List<InstallationParameter> parameters)
        {
            int total = parameters.Count;
            // Counting files already copied keeps the progress cumulative. With 10 parameters of
            // which 4 are copied, the first copy here reports 50.
            int current = parameters.Where(p => p.Copied).Count();
            foreach (var fileToCopy in parameters.Where(p => !p.Copied))
            {
                if (_worker.CancellationPending)
                {
                    break;
                }

                try
                {
                    if (!Directory.Exists(Path.GetDirectoryName(fileToCopy.Dest)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(fileToCopy.Dest));
                    }

                    // Blocks while CopyFilesSemaphore is reset; the destination folder has already
                    // been created by then.
                    CopyFilesSemaphore.WaitOne();
                    
                    File.Copy(fileToCopy.Source, fileToCopy.Dest, true);
                    // Copied is set only after File.Copy returns, so a failed copy stays pending
                    // for the next pass.
                    fileToCopy.Copied = true;

                    current = ReportProgressCopy(total, current);
                }
                catch(Exception ex)
                {
                    UpdateLogLocal.GetInstance().Register(
                        eUpdateActions.GeneralProcess,
                        ExceptionService.GetMessage(ex),
                        false,
                        ExceptionService.GetMessageToZentato(ex));

                    continue;                    
                }
            }

            return parameters.All(p => p.Copied);
        }

        /// <summary>
        /// Example: total 8, current 2 becomes 3, and 100*3/8 = 37 by integer division. Reaching
        /// total reports 100.
        /// </summary>
        private int ReportProgressCopy(int total, int current)
        {
            current++;
            int progress = current < total ? ( 100 * current) / total : 100;
            _worker.ReportProgress(progress);
            return current;
        }

        /// <summary>
        /// Fed by RestorationManager.OnChangeProgress. With total 0 and current 0, current &lt;
        /// total is false, so the result is 100 and no division runs.
        /// </summary>
        private void ReportRestorationProgress(int total, int current)
        {
            int progress = current < total ? ( 100 * current) / total : 100;
            _worker.ReportProgress(progress);
        }

        private bool IsFileLocked(IOException exception)
        {
            // Keeps the low 16 bits of the exception's HRESULT before comparing them with the two
            // codes.
            int errorCode = Marshal.GetHRForException(exception) & ((1 << 16) - 1);

            return errorCode == 32 || errorCode == 33;
        }

        /// <summary>
        /// Returns at once when CheckProcess is already set. Otherwise it collects every .exe under
        /// Program\bin\ of the installed product. When UpdateConfig is null it uses the folder
        /// three levels above the base directory instead. The file of this running process is left
        /// out.
        /// </summary>
        private void KillCurrentZentatoExecutablesProcess()
        {
            if (KillZentatoProcessHelper.CheckProcess)
            {
                return;
            }

            DirectoryInfo zentatoDirectory = new DirectoryInfo(Path.Combine(
                AppInfo.GetInstance().UpdateConfig != null ? AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName : new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Parent.Parent.FullName,
                _programBinFolder));

            List<FileInfo> files = zentatoDirectory.GetFiles("*.exe", SearchOption.AllDirectories).ToList();

            string updateProcessFileName = Process.GetCurrentProcess().MainModule.FileName;
            files.RemoveAll(e => e.FullName.Equals(updateProcessFileName, StringComparison.OrdinalIgnoreCase));

            // Every file is passed to KillWaitZentato before any file is passed to Start.
            foreach (FileInfo file in files)
            {
                KillZentatoProcessHelper.KillWaitZentato(file.FullName);
            }

            foreach (FileInfo file in files)
            {
                KillZentatoProcessHelper.Start(file.FullName, CopyFilesSemaphore);
            }

            // Fixed five-second pause on the worker thread before DoWork goes on.
            System.Threading.Thread.Sleep(new TimeSpan(0, 0, seconds: 5));
        }

        /// <summary>
        /// True only for Publisher, Manager and Connect.
        /// </summary>
        private bool HasSystemFilesToDecrypt(eComponentType componentType, string tempPath)
        {
            switch (componentType)
            {
                case eComponentType.Publisher:
                case eComponentType.Manager:
                case eComponentType.Connect:
                    break;
                default:
                    return false;
            }
            return true;
        }

        private Process GetZentatoProcess(string zentatoFile)
        {
            foreach (Process process in Process.GetProcesses())
            {
                try
                {
                    if ((process.MainModule != null) && process.MainModule.FileName.Equals(zentatoFile, StringComparison.Ordinal))
                    {
                        return process;
                    }
                }
                catch
                { }
            }

            return null;
        }

        /// <summary>
        /// Writes &lt;source
        /// value="&lt;product&gt;\Program\bin\"&gt;&lt;Requirements&gt;&lt;Materials
        /// GerarCache="true|false"/&gt;&lt;/Requirements&gt;&lt;/source&gt;.
        /// </summary>
        private void CreateUpdateFlag()
        {
            XElement doc = new XElement(SOURCE,
                                        new XAttribute(VALUE,
                                                       Path.Combine(AppInfo.GetInstance().UpdateConfig.InstalledProductPath.FullName, _programBinFolder)),
                                                       new XElement("Requirements",
                                                                    new XElement("Materials",
                                                                                 new XAttribute("GerarCache", _hasMaterialsFile))));
            string filePath = Path.Combine(_tempPath, FLAGFILE);
            // Needed because CleanTempFolder may already have deleted _tempPath.
            if(!Directory.Exists(_tempPath))
            {
                Directory.CreateDirectory(_tempPath);
            }

            doc.Save(filePath);
        }

        /// <summary>
        /// Limpa a pasta temporária do PU
        /// </summary>
        public void CleanTempFolder()
        {
            // Nothing to do when the folder was never created or was already removed.
            if (!Directory.Exists(_tempPath))
            {
                return;
            }

            var directory = new DirectoryInfo(_tempPath);
            directory.Delete(true);
        }

        /// <summary>
        /// The DispatcherTimer belongs to the dispatcher of the constructing thread. Because
        /// _changeMessage starts true, the first tick after 30 seconds shows WaitZentatoStart, and
        /// the text then alternates on each tick.
        /// </summary>
        private void StartTimer()
        {
            var dispatcherTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(30) };
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Start();

            _changeMessage = true;
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            Description = _changeMessage ? UpdateResources.WaitZentatoStart : UpdateResources.InstallingUpdateDontShutDown;

            _changeMessage = !_changeMessage;
        }

        /// <summary>
        /// When the start succeeds, this process is killed right after, so nothing after a
        /// successful call runs. A failure is shown, logged and registered, and the caller then
        /// continues.
        /// </summary>
        private void StartUpdate()
        {
            var process = new Process();
            process.StartInfo.FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SelroLin.exe");
            process.StartInfo.Arguments = "-ac -f";

            try
            {
                process.Start();
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                MessageWindow.Show(ex, "SelroLin", eMessageType.Error);
                LogService.WriteErrorLog(new Exception(ex.Message, ex), "SelroLin");

                UpdateLogLocal.GetInstance().Register(eUpdateActions.CopyingFiles, ExceptionService.GetMessage(ex), false, ex.ToString());
            }
        }

        private void DeleteDoneFile()
        {
            string doneFilePath = Path.Combine(_tempPath, DONE);
            if (File.Exists(doneFilePath))
            {
                File.Delete(doneFilePath);
            }
        }

        public string ProductName
        {
            get => _productName;
            set
            {
                if (value != _productName)
                {
                    _productName = value;

                    RaisePropertyChanged(() => ProductName);
                }
            }
        }

        /// <summary>
        /// Percentage is updated first, for example 37 becomes "37%".
        /// </summary>
        public int ProgressBarValue
        {
            get => _progressBarValue;
            set
            {
                if (value != _progressBarValue)
                {
                    Percentage = $"{value}%";
                    _progressBarValue = value;
                    RaisePropertyChanged(() => ProgressBarValue);
                }
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (value != _description)
                {
                    _description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                if (value != _status)
                {
                    _status = value;

                    RaisePropertyChanged(() => Status);
                }
            }
        }

        public string Percentage
        {
            get => _percentage;
            set
            {
                if (value != _percentage)
                {
                    _percentage = value;

                    RaisePropertyChanged(() => Percentage);
                }
            }
        }

        public bool ProgressIsIndeterminate
        {
            get => _progressIsIndeterminate;
            set
            {
                if(value != _progressIsIndeterminate)
                {
                    _progressIsIndeterminate = value;

                    RaisePropertyChanged(() => ProgressIsIndeterminate);
                }
            }
        }
    }
}
