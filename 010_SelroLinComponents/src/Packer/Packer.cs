/*
 * Turns a components folder into an installable package for a LicenseProduct, while a
 * BackgroundWorker reports progress and may cancel. Pack drives everything: it settles a unique
 * installation name and copies each component subfolder into files. It then lays the Install
 * folder's contents over the components root, counts the packaged files, and writes name,
 * executable and file count into the installer and uninstaller configs. Finally it deletes the
 * component folders it no longer needs. The derived properties and private steps read the fields
 * Pack sets, so the order of steps inside Pack matters.
 */
using Symeza.Installer;
using Zentato.Entities;
using Zentato.Entities.Enums;
using SelroLin.Components.Entities;
using SelroLin.Components.Extensions;
using SelroLin.Components.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using File = System.IO.File;
using System.Linq;
using System.Xml.Linq;

namespace SelroLin.Components.Packer
{
    public class Packer
    {
        private const string INSTALLATION_FILE = "Symeza.Installer.Setup.config";
        public const string NEW_INSTALLATION_FILE = "ZentatoInstaller.config";

        private string _componentsFolder;
        private LicenseProduct _product;
        private int _totalFiles;

        private BackgroundWorker _worker;
        private DoWorkEventArgs _eventWorker;
        private PackerProgressInfo _progressInfo;

        /// <summary>
        /// _filesFolder is the packaging target, components\files; _installFolder is
        /// components\Install, whose contents are laid over the root.
        /// </summary>
        private string _filesFolder
        {
            get
            {
                return Path.Combine(_componentsFolder, "files");
            }
        }

        private string _installFolder
        {
            get
            {
                return Path.Combine(_componentsFolder, "Install");
            }
        }

        private string _unInstallFolder
        {
            get
            {
                return Path.Combine(_filesFolder, "Uninstall");
            }
        }

        /// <summary>
        /// With no product both flags are false, so the properties below fall back to the Zentato 5
        /// values.
        /// </summary>
        private bool _isIndustry
        {
            get
            {
                return _product != null && _product.ProductType == ProductType.Industry;
            }
        }

        private bool _isZentato6
        {
            get
            {
                return _product != null && _product.ProductType == ProductType.Zentato6;
            }
        }

        /// <summary>
        /// Only Industry gets its own volume label; Zentato6 products also get "Zentato 5".
        /// </summary>
        private string _volume
        {
            get
            {
                return (_isIndustry) ? "Industry" : "Zentato 5";
            }
        }

        private string _executable
        {
            get
            {
                if (_isIndustry)
                {
                    return "Zentato.Production.exe";
                }

                if (_isZentato6)
                {
                    return "ZentatoDesign.exe";
                }

                return "Zentato5.exe";
            }
        }

        /// <summary>
        /// True for every product that is not Zentato6, including Industry and a null product.
        /// </summary>
        private bool _isZentato5Installation
        {
            get
            {
                if (_isZentato6)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// All three arguments are required. TotalItems stays at zero until Pack counts the files.
        /// </summary>
        public Packer(BackgroundWorker worker, DoWorkEventArgs e, PackerProgressInfo progressInfo)
        {
            if (worker == null || e == null || progressInfo == null)
            {
                throw new ArgumentException("All parameters must be not null");
            }

            _worker = worker;
            _eventWorker = e;
            _progressInfo = progressInfo;

            _progressInfo.TotalItems = 0;
        }

        /// <summary>
        /// product must not be null. An empty InstallationName falls back to Name before
        /// GetInstallationName makes it unique. Cleaning always runs, even after a cancel, but
        /// CleanComponentsFolder itself stops at once while cancellation is pending.
        /// </summary>
        public void Pack(string componentsFolder, LicenseProduct product)
        {
            _product = product;
            if (String.IsNullOrEmpty(_product.InstallationName))
            {
                _product.InstallationName = _product.Name;
            }
            _componentsFolder = componentsFolder;
            _product.InstallationName = GetInstallationName();

            var componentsFolderInfo = new DirectoryInfo(_componentsFolder);
            // The progress total counts every file under the components folder at any depth,
            // including anything already in files.
            _progressInfo.TotalItems = componentsFolderInfo.GetFiles("*.*", SearchOption.AllDirectories).Count();
            _progressInfo.CurrentItem = 0;
            _progressInfo.CleaningComponentsFolder = false;

            if (!Directory.Exists(_filesFolder))
            {
                Directory.CreateDirectory(_filesFolder);
            }

            CopyComponentsToFileFolder();

            if (!_worker.CancellationPending)
            {
                FixInstallFolder();

                // Counted before the config updates, which write this number as totalFiles. It
                // covers only the files folder.
                _totalFiles = Directory.EnumerateFiles(_filesFolder, "*.*", SearchOption.AllDirectories).Count();

                UpdateInstallationFile();
                UpdateUninstallFile();
            }

            _progressInfo.CurrentItem = 0;
            _progressInfo.CleaningComponentsFolder = true;
            CleanComponentsFolder();
        }

        /// <summary>
        /// Looks in ProgramFiles\Zentato for folders equal to the name (ignoring case), or with "("
        /// at index name length + 1. The second test checks only the position of "(", not the text
        /// before it. Example: with "Foo" and "Foo (1)" present, count is 2, so "Foo (2)" is tried,
        /// and the count goes up until a free folder name is found. If ProgramFiles\Zentato is
        /// missing or nothing matches, the name is kept.
        /// </summary>
        private string GetInstallationName()
        {
            var installationName = _product.InstallationName;
            var programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

            if (!Directory.Exists(programFilesPath + @"\Zentato")) return installationName;

            var subFolders = Directory.GetParent(programFilesPath + @"\Zentato\" + installationName)
                .GetDirectories().Where(x => x.Name.Equals(installationName, StringComparison.InvariantCultureIgnoreCase) || x.Name.IndexOf("(") == installationName.Count() + 1);

            if (subFolders == null || !subFolders.Any()) return installationName;

            var count = subFolders.Count();
            var newInstallationName = installationName + $" ({count})";
            var dirExists = Directory.Exists(programFilesPath + "\\Zentato\\" + newInstallationName);

            while (dirExists)
            {
                count += 1;
                newInstallationName = installationName + $" ({count})";
                dirExists = Directory.Exists(programFilesPath + "\\Zentato\\" + newInstallationName);
            }

            return newInstallationName;
        }

        /// <summary>
        /// The old Symeza.Installer.Setup.config is checked first, so it wins when both exist. If
        /// neither is in components\bin, a FileNotFoundException ends Pack before cleanup.
        /// </summary>
        private void UpdateInstallationFile()
        {
            var binPath = Path.Combine(_componentsFolder, "bin");
            var installationFile = Path.Combine(binPath, INSTALLATION_FILE);
            var newInstallationFile = Path.Combine(binPath, NEW_INSTALLATION_FILE);

            if (File.Exists(installationFile))
            {
                UpdateOldInstallationFile(installationFile);
                return;
            }

            if (File.Exists(newInstallationFile))
            {
                UpdateNewInstallationFile(newInstallationFile);
                return;
            }

            throw new FileNotFoundException("Installation file not found");
        }

        /// <summary>
        /// Works on the object GetDeployment returns. Its folder, removal and step collections are
        /// emptied and the finish step hidden before the file is loaded. Then the product name and
        /// executable are set, bin and files are registered, and the result is saved over the same
        /// path.
        /// </summary>
        private void UpdateOldInstallationFile(string filePath)
        {
            Deployment.GetDeployment().FolderInstall.Folders.Clear();
            Deployment.GetDeployment().FolderRemoveCollection.Clear();
            Deployment.GetDeployment().StepManager.Steps.Clear();
            Deployment.GetDeployment().StepManager.Steps.ShowFinish = false;


            Symeza.Installer.Deployment.GetDeployment().LoadFromFile(filePath);
            Symeza.Installer.Deployment.GetDeployment().Product.Name = _product.InstallationName;
            Symeza.Installer.Deployment.GetDeployment().Product.Executable = _executable;

            AddFilesFolder(_componentsFolder);

            Deployment.GetDeployment().SaveXml().SalvaXML(filePath);
        }

        /// <summary>
        /// The attributes are added, not set, so a config that already has productName, exeName or
        /// totalFiles makes XAttribute throw a duplicate attribute exception. Only
        /// Zentato5Installation is handled either way.
        /// </summary>
        private void UpdateNewInstallationFile(string configFilePath)
        {
            var xmlDoc = XDocument.Load(configFilePath);
            var basicInfo = xmlDoc.Element("zentatoInstaller").Element("basicInfo");
            basicInfo.Add(new XAttribute("productName", _product.InstallationName));
            basicInfo.Add(new XAttribute("exeName", _executable));
            basicInfo.Add(new XAttribute("totalFiles", _totalFiles));

            if (basicInfo.Attribute("Zentato5Installation") == null)
            {
                basicInfo.Add(new XAttribute("Zentato5Installation", _isZentato5Installation));
            }
            else
            {
                basicInfo.Attribute("Zentato5Installation").Value = _isZentato5Installation.ToString();
            }

            xmlDoc.Save(configFilePath);
        }

        /// <summary>
        /// Copies the Install tree onto the components root with overwrite, so Install\bin\x
        /// replaces bin\x. A missing Install folder throws DirectoryNotFoundException from
        /// GetFiles.
        /// </summary>
        private void FixInstallFolder()
        {
            var installFolder = new DirectoryInfo(_installFolder);
            CopyAllFiles(installFolder.FullName, _componentsFolder);
        }

        /// <summary>
        /// Registers only the top-level subfolders named bin (as BINARIO) or files (as ARQUIVO),
        /// compared without case; all others are skipped. Each registered folder gets the product's
        /// volume label.
        /// </summary>
        private void AddFilesFolder(string contentDirectory)
        {
            if (Directory.Exists(contentDirectory))
            {
                var folders = Directory.GetDirectories(contentDirectory);

                foreach (var f in folders)
                {
                    var folder = Folder.FromPath(f);
                    folder.Volume = this._volume;
                    if (String.Compare(folder.Name, "bin", true) == 0)
                    {
                        folder.Type = eFolderType.BINARIO;
                    }
                    else if (String.Compare(folder.Name, "files", true) == 0)
                    {
                        folder.Type = eFolderType.ARQUIVO;
                    }
                    else
                    {
                        continue;
                    }
                    Deployment.GetDeployment().FolderInstall.Folders.Add(folder);
                }
            }
        }

        /// <summary>
        /// Both configs live under files\Uninstall: the old one directly, the new one in its bin
        /// subfolder. The same priority and exception rule as in UpdateInstallationFile applies.
        /// </summary>
        private void UpdateUninstallFile()
        {
            var installationFile = Path.Combine(_filesFolder, "Uninstall", INSTALLATION_FILE);
            var newInstallationFile = Path.Combine(_filesFolder, "Uninstall", "bin", NEW_INSTALLATION_FILE);

            if (File.Exists(installationFile))
            {
                UpdateOldUninstallFile(installationFile);
                return;
            }

            if (File.Exists(newInstallationFile))
            {
                UpdateNewUninstallFile(newInstallationFile);
                return;
            }

            throw new FileNotFoundException("Uninstallation file not found");
        }

        /// <summary>
        /// Follows the same reset-load-save sequence as UpdateOldInstallationFile, but only the
        /// product name is changed and no folders are added.
        /// </summary>
        private void UpdateOldUninstallFile(string filePath)
        {
            Deployment.GetDeployment().FolderInstall.Folders.Clear();
            Deployment.GetDeployment().FolderRemoveCollection.Clear();
            Deployment.GetDeployment().StepManager.Steps.Clear();
            Deployment.GetDeployment().StepManager.Steps.ShowFinish = false;

            Symeza.Installer.Deployment.GetDeployment().LoadFromFile(filePath);
            Symeza.Installer.Deployment.GetDeployment().Product.Name = _product.InstallationName;

            Deployment.GetDeployment().SaveXml().SalvaXML(filePath);
        }

        /// <summary>
        /// Applies the same attribute handling, and the same duplicate-attribute limit, as
        /// UpdateNewInstallationFile, this time to the uninstaller's config.
        /// </summary>
        private void UpdateNewUninstallFile(string configFilePath)
        {
            var xmlDoc = XDocument.Load(configFilePath);
            var basicInfo = xmlDoc.Element("zentatoInstaller").Element("basicInfo");
            basicInfo.Add(new XAttribute("productName", _product.InstallationName));
            basicInfo.Add(new XAttribute("exeName", _executable));
            basicInfo.Add(new XAttribute("totalFiles", _totalFiles));
            if (basicInfo.Attribute("Zentato5Installation") == null)
            {
                basicInfo.Add(new XAttribute("Zentato5Installation", _isZentato5Installation));
            }
            else
            {
                basicInfo.Attribute("Zentato5Installation").Value = _isZentato5Installation.ToString();
            }

            xmlDoc.Save(configFilePath);
        }

        /// <summary>
        /// Each component subfolder X is copied to files\X. files is skipped because it is the
        /// destination, and copying it would recurse into itself. Install is skipped because
        /// FixInstallFolder handles it. Names compare case-sensitively, and files at the components
        /// root are not copied.
        /// </summary>
        private void CopyComponentsToFileFolder()
        {
            var componentsDir = new DirectoryInfo(_componentsFolder);

            foreach (var dir in componentsDir.GetDirectories())
            {
                if (dir.Name == "Install" || dir.Name == "files")
                {
                    continue;
                }

                CopyAllFiles(dir.FullName, Path.Combine(_filesFolder, dir.Name));
            }
        }

        /// <summary>
        /// Copies depth-first. Cancellation is checked on entry and after each subfolder, so a
        /// cancel stops the walk without visiting the rest.
        /// </summary>
        private void CopyAllFiles(string sourceFolder, string destFolder)
        {
            if (_worker.CancellationPending)
            {
                return;
            }

            var sourceDir = new DirectoryInfo(sourceFolder);

            if (!Directory.Exists(destFolder))
            {
                Directory.CreateDirectory(destFolder);
            }

            var files = sourceDir.GetFiles().ToList();
            CopyFiles(files, destFolder);

            foreach (var dir in sourceDir.GetDirectories())
            {
                CopyAllFiles(dir.FullName, Path.Combine(destFolder, dir.Name));

                if (_worker.CancellationPending)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Copies with overwrite and reports each file before copying it. A pending cancel sets
        /// Cancel on the event args, the only place in this class that does so, and returns. Any
        /// copy error is rethrown wrapped, which aborts Pack.
        /// </summary>
        private void CopyFiles(List<FileInfo> files, string destFolder)
        {
            foreach (FileInfo sourceFile in files)
            {
                if (_worker.CancellationPending)
                {
                    _eventWorker.Cancel = true;
                    return;
                }

                _worker.ReportProgress(_progressInfo, sourceFile);

                try
                {
                    File.Copy(sourceFile.FullName, Path.Combine(destFolder, sourceFile.Name), true);
                }
                catch (Exception ex)
                {
                    throw new Exception("Failure in the process of copying files", ex);
                }
            }
        }

        /// <summary>
        /// Deletes every top-level component folder except files, bin and common (case-sensitive
        /// names). That includes Install and the sources already copied into files. Delete errors
        /// are ignored, so a folder left non-empty stays on disk.
        /// </summary>
        private void CleanComponentsFolder()
        {
            var componentsDir = new DirectoryInfo(_componentsFolder);

            foreach (var dir in componentsDir.GetDirectories())
            {
                if (_worker.CancellationPending)
                {
                    return;
                }

                if (dir.Name.Equals("files") || dir.Name.Equals("bin") || dir.Name.Equals("common"))
                {
                    continue;
                }

                DeleteAll(dir);

                try
                {
                    dir.Delete();
                }
                catch { }
            }
        }

        /// <summary>
        /// Unlike the DirectoryInfo extension of the same name, this also deletes the files
        /// directly in the given folder, reports each one, and stops on a pending cancel. Files and
        /// subfolders are cleared before each subfolder is removed.
        /// </summary>
        private void DeleteAll(DirectoryInfo directory)
        {
            if (directory == null)
            {
                return;
            }

            foreach (var file in directory.GetFiles())
            {
                if (_worker.CancellationPending)
                {
                    return;
                }

                _worker.ReportProgress(_progressInfo, file);

                file.IsReadOnly = false;
                try
                {
                    file.Delete();
                }
                catch { }
            }

            foreach (var dir in directory.GetDirectories())
            {
                DeleteAll(dir);

                try
                {
                    dir.Delete();
                }
                catch { }
            }
        }
    }
}
