/*
 * Builds the shared UpdateConfig the updater runs on from the install layout, an encrypted XML
 * config file, startup arguments and product data from IProductsService. SetUpdateConfigAsync
 * comes first: it derives the install directory from the process base directory and uses
 * registro.sys to locate the config file. It reads the serial number, product key and system id
 * from that file, then fills gaps from startup arguments or the licensed product. SetUpAppAsync
 * builds update-list paths, library, system path and executable path from that state, and
 * IsAutomaticAsync and UpdateLastRunAsync read or persist parts of it. Every method mutates the
 * one instance held in _updateConfig.
 */
using Symeza.RepositoryReader;
using SelroLin.Application.Abstractions.Services;
using SelroLin.Application.Extensions;
using SelroLin.Model.Commom.Entities;
using SelroLin.Model.Licenses.Entities;
using SelroLin.Model.Licenses.Enums;
using SelroLin.Model.Products.Entities;
using SelroLin.Model.Updates.Entities;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace SelroLin.Application.Services
{
    public sealed class ConfigurationService : IConfigurationService
    {
        private const string REGISTROSYSFILELOCATION = @"System\Repository\registro.sys";
        private const string CONFIGFILEPATH = @"Config\MelreNia";
        private const string CONFIGFILENAME = "melreNia.config";
        private const string SERIALNUMBER = "SERIALNUMBER";
        private const string PRODUCTKEY = "PRODUCTKEY";
        private const string PROMOBVERSION = "PROMOBVERSION";
        private const string SYSTEMID = "SYSTEMID";
        private const string LASTRUN = "LASTRUN";
        private const string INTERVAL = "INTERVAL";
        private const string CHECKFACTORYUPDATE = "CHECKFACTORYUPDATE";
        private const string ISSERVER = "ISSERVER";
        private const string LOCALNETWORKUPDATE = "LOCALNETWORKUPDATE";
        private const string COMPUTERNAME = "COMPUTERNAME";
        private const string UPDATELISTS = "UpdateLists";
        private const string UPDATERELATIVEFOLDER = @"Program\bin\Update";
        private const string UPDATECONTROLLISTFILE = "updateControlList.list";
        private const string EXEPATH = @"Program\bin\Zentato5.exe";
        private const string INDUSTRYEXEPATH = @"Program\bin\Zentato.Production.exe";
        private const string LOCAL = "Local";
        private const string SYMEZA = "symeza";
        private const string CONFIGURATIONS = "CONFIGURATIONS";

        private readonly IProductsService _productsService;
        private readonly IIOService _ioService;
        private UpdateConfig _updateConfig = new UpdateConfig();

        public ConfigurationService(IProductsService productsService, IIOService ioService, UpdateConfig updateConfig)
        {
            _productsService = productsService;
            _ioService = ioService;
            _updateConfig = updateConfig;
        }

        /// <summary>
        /// Any failure inside GetUpdateConfiguration is swallowed, so afterwards SerialNumber or
        /// SystemId may simply be unset. The later steps test for that.
        /// </summary>
        public async Task SetUpdateConfigAsync()
        {
            GetUpdateConfiguration();

            // If the injected config was null, the call above already failed inside its own try
            // block and was ignored. This fresh instance then starts with none of the file values.
            if (_updateConfig == null)
            {
                _updateConfig = new UpdateConfig();
            }

            // A product code passed at startup takes precedence over the key read from the config
            // file.
            var productKey = _updateConfig.StartupArgs.GetProductCode();
            if (!string.IsNullOrEmpty(productKey))
            {
                _updateConfig.SetProductKey(productKey);
            }

            var library = _updateConfig.StartupArgs.GetLibrary();
            // The library is only looked up on the server when a serial number exists and neither
            // the file's system id nor a startup argument supplies it.
            if (!string.IsNullOrEmpty(_updateConfig.SerialNumber) && string.IsNullOrEmpty(_updateConfig.SystemId) && string.IsNullOrEmpty(library))
            {
                _updateConfig.SetSystemId(await GetLibraryAsync());
            }

            if (_updateConfig.InstalledProductPath == null)
            {
                _updateConfig.SetInstalledProductPath(GetProductDirectory());
            }
        }

        public async Task SetUpAppAsync()
        {
            // Both paths hang off InstalledProductPath, so it has to be set already, normally by
            // SetUpdateConfigAsync.
            _updateConfig.SetUpdateControlListsPath(Path.Combine(_updateConfig.InstalledProductPath.FullName, UPDATERELATIVEFOLDER, UPDATELISTS));
            _updateConfig.SetUpdateControlListFile(Path.Combine(_updateConfig.InstalledProductPath.FullName, UPDATERELATIVEFOLDER, UPDATECONTROLLISTFILE));

            var library = _updateConfig.StartupArgs.GetLibrary();
            // A library given at startup wins; otherwise the system id from the config file or the
            // server lookup is used.
            if (string.IsNullOrEmpty(library))
            {
                library = _updateConfig.SystemId;
            }

            _updateConfig.SetLibrary(library.FixLibraryId());
            _updateConfig.SetSystemPath(_updateConfig.InstalledProductPath.FullName);

            var systemPath = _updateConfig.StartupArgs.GetSystemPath();
            if (!string.IsNullOrEmpty(systemPath))
            {
                _updateConfig.SetSystemPath(systemPath);
            }

            _updateConfig.SetSilentMode(_updateConfig.StartupArgs.SilentMode());

            // Unlike the lookup in SetUpdateConfigAsync, this call is not wrapped, so a failed
            // license or product request propagates to the caller. A product cached earlier is
            // reused without any request.
            await GetProductInfoAsync();

            _updateConfig.SetExePath(EXEPATH);

            if (_updateConfig.Product != null)
            {
                if (_updateConfig.Product.ProductType.Equals(ProductType.Industry))
                {
                    _updateConfig.SetExePath(INDUSTRYEXEPATH);
                }
            }
        }

        public async Task IsAutomaticAsync()
        {
            // Nothing here is awaited; the method only adjusts flags in automatic mode. Valid
            // update lists turn on the tray icon, and without them a forced update is switched
            // off.
            if (!_updateConfig.IsAutomatic)
            {
                return;
            }

            var hasUpdateLists = HasUpdateLists();
            if (hasUpdateLists)
            {
                _updateConfig.SetIsTrayIcon(true);
            }

            if (!hasUpdateLists)
            {
                _updateConfig.SetForceUpdate(false);
            }
        }

        public async Task UpdateLastRunAsync(DateTime lastRun)
        {
            if (string.IsNullOrEmpty(_updateConfig.ConfigFilePath))
            {
                return;
            }

            var crypto = new Symeza.Cryptography.Cryptographer();

            var fileConfig = crypto.ReadEncryptedFile(_updateConfig.ConfigFilePath);
            if (string.IsNullOrEmpty(fileConfig))
            {
                return;
            }

            // Only a direct child of the root named LASTRUN is updated, and one is appended if
            // none exists. The date uses the current culture's short date format.
            var root = XElement.Parse(fileConfig);
            var lastRunElement = root.Element(LASTRUN);

            if (lastRunElement != null)
            {
                lastRunElement.Value = lastRun.ToShortDateString();
            }
            else
            {
                root.Add(new XElement(LASTRUN, lastRun.ToShortDateString()));
            }

            await Task.Run(() =>
            {
                crypto.WriteEncryptedFile(root.ToString(), _updateConfig.ConfigFilePath);
            });
        }

        private void GetUpdateConfiguration()
        {
            // Every exception here is caught and ignored, including those LoadConfigurations
            // throws for a missing or empty config file. UpdateConfig keeps whatever was set
            // before the failure.
            try
            {
                var installedProductPath = GetProductDirectory();
                _updateConfig.SetInstalledProductPath(installedProductPath);

                var registryFilePath = GetRegistryFilePath(installedProductPath);
                if (!File.Exists(registryFilePath))
                {
                    return;
                }

                ZentatoRepositoryService repoService = new ZentatoRepositoryService();
                var zentatoInfo = repoService.GetZentatoInfo(registryFilePath);

                LoadUpdateConfigurations(zentatoInfo, installedProductPath);
            }
            catch (Exception)
            {
            }
        }

        private DirectoryInfo GetProductDirectory()
        {
            var currentDir = GetCurrentDirectory();

            // Walks exactly three levels up from the base directory, so a base of R\P\A\B\C yields
            // R\P. Parent is null above a drive root, so a shallower base directory makes this
            // throw.
            var productDir = currentDir.Parent.Parent.Parent;

            return productDir;
        }

        private DirectoryInfo GetCurrentDirectory()
        {
            return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        }

        private string GetRegistryFilePath(DirectoryInfo directory)
        {
            var registryFilePath = Path.Combine(directory.FullName, REGISTROSYSFILELOCATION);

            if (File.Exists(registryFilePath))
            {
                return registryFilePath;
            }

            // A null return makes the File.Exists check in GetUpdateConfiguration false, which
            // skips the configuration load.
            return null;
        }

        private void LoadUpdateConfigurations(ZentatoInfo zentatoInfo, DirectoryInfo installedProductPath)
        {
            var localPath = Path.Combine(installedProductPath.FullName, LOCAL);

            // A Local folder inside the install directory takes precedence. Otherwise the config
            // lives under the common application data folder, in a subfolder named by the registry
            // info.
            if (!Directory.Exists(localPath))
            {
                localPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), SYMEZA, zentatoInfo.GetLocalFolder());
            }

            // The path is stored before the existence check, so UpdateLastRunAsync still has a
            // path to try even when the file was missing at load time.
            _updateConfig.SetConfigFilePath(Path.Combine(localPath, CONFIGFILEPATH, CONFIGFILENAME));
            if (!File.Exists(_updateConfig.ConfigFilePath))
            {
                return;
            }

            LoadConfigurations();
        }

        private void LoadConfigurations()
        {
            if (!File.Exists(_updateConfig.ConfigFilePath))
            {
                throw new Exception();
            }

            var crypto = new Symeza.Cryptography.Cryptographer();

            var fileConfig = crypto.ReadEncryptedFile(_updateConfig.ConfigFilePath);
            if (string.IsNullOrEmpty(fileConfig))
            {
                throw new Exception();
            }

            // Descendants covers elements at every depth, so a name repeated anywhere leaves its
            // last value. Elements with other names, such as LASTRUN, are ignored here.
            foreach (var element in XElement.Parse(fileConfig).Descendants())
            {
                if (element.Name.ToString().Equals(SERIALNUMBER))
                {
                    _updateConfig.SetSerialNumber(element.Value);
                }

                if (element.Name.ToString().Equals(PRODUCTKEY))
                {
                    _updateConfig.SetProductKey(element.Value);
                }

                if (element.Name.ToString().Equals(SYSTEMID))
                {
                    _updateConfig.SetSystemId(element.Value);
                }
            }
        }

        private async Task<string> GetLibraryAsync()
        {
            try
            {
                var product = await GetProductInfoAsync();

                if (product == null)
                {
                    return null;
                }

                return product.Library;
            }
            catch
            {
                return null;
            }
        }

        private async Task<LicenseProduct> GetProductInfoAsync()
        {
            // The product is fetched once and then cached in UpdateConfig. The chain runs from
            // serial number to license, license to product, and, when that product's publication
            // is linked to a library, to the product linked to that library id.
            if (_updateConfig.Product == null)
            {
                var license = await _productsService.GetLicenseAsync(_updateConfig.SerialNumber);

                var product = await _productsService.GetProductAsync(license.ProductId);
                if (product.PublicationLinkedToLibrary)
                {
                    product = await _productsService.GetLicenseProductLinkedToLibraryIdAsync(product.Library);
                }

                _updateConfig.SetLicenseProduct(product);
            }

            return _updateConfig.Product;
        }

        private bool HasUpdateLists()
        {
            if (!File.Exists(_updateConfig.UpdateControlListFile))
            {
                return false;
            }

            UpdateControlList updateControlList = new UpdateControlList();

            try
            {
                updateControlList = _ioService.Load<UpdateControlList>(_updateConfig.UpdateControlListFile);
            }
            catch
            {
                // A control file that fails to load is treated as corrupt. The I/O service is
                // asked to delete the incorrect lists under UpdateControlListsPath, and no lists
                // are reported.
                _ioService.DeleteIncorrectUpdateLists(_updateConfig.UpdateControlListsPath);
                return false;
            }

            if (updateControlList.ComponentControl == null)
            {
                return false;
            }

            // Lists count as present only if every component in the control list has a list file
            // that loads and holds at least one component file; the first failure returns false.
            // An empty ComponentControl collection skips the loop and returns true.
            foreach (var component in updateControlList.ComponentControl)
            {
                var updateFilePath = Path.Combine(_updateConfig.UpdateControlListsPath, component.GetListName());
                UpdateFilesList lists = new UpdateFilesList();

                if (File.Exists(updateFilePath))
                {
                    try
                    {
                        lists = _ioService.Load<UpdateFilesList>(updateFilePath);
                    }
                    catch
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                if (lists.ComponentFiles == null || lists.ComponentFiles.Count == 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
