/*
 * Builds the update configuration at start-up and publishes it, with related values, into AppInfo.
 * LoadUpdateConfigurations starts from the product's registry file when it can be read, and
 * command-line arguments override the serial number and product key. SetUpAppInfo must run
 * afterwards with that result, because it reads InstalledProductPath and calls DataProvider for
 * the product to choose the executable path. The installed product folder is taken to be three
 * levels above the executable's folder.
 */
using System;
using SelroLin.Infrastructure.Helpers;
using SelroLin.JaldaRen;
using System.IO;
using PC = SelroLin.JaldaRen;
using Symeza.RepositoryReader;
using SelroLin.JaldaRen.Extensions;
using SelroLin.Components.Helpers;

namespace SelroLin.Infrastructure.App
{
    public class Initializer
    {
        public string[] Args { get; set; }
        public Initializer(string[] startupArgs)
        {
            Args = startupArgs;
        }
        public UpdateConfigurations LoadUpdateConfigurations()
        {
            // A missing or unreadable registry file yields null, and a fresh configuration is used
            // instead.
            UpdateConfigurations updateConfig = GetUpdateConfigurations();

            if (updateConfig == null)
            {
                updateConfig = new UpdateConfigurations();
            }

            string serialNumber = StartupArgs.GetSerialNumber(Args);

            if (!string.IsNullOrEmpty(serialNumber))
            {
                updateConfig.SerialNumber = serialNumber;
            }

            string productCode = StartupArgs.GetProductCode(Args);

            if (!string.IsNullOrEmpty(productCode))
            {
                updateConfig.ProductKey = productCode;
            }

            string oLibrary = StartupArgs.GetLibray(Args);

            // The system id is looked up from the product's library only when a serial is known,
            // no system id was stored and no library argument was given. This lookup creates
            // DataProvider and caches the product in AppInfo.
            if (!string.IsNullOrEmpty(updateConfig.SerialNumber) &&
                string.IsNullOrEmpty(updateConfig.SystemId) &&
                string.IsNullOrEmpty(oLibrary))
            {
                updateConfig.SystemId = GetLibrary(updateConfig.SerialNumber);
            }
                      
            // Proxy settings and the install path are filled in only when the loaded configuration
            // lacks them.
            if (updateConfig.ProxyConfig == null)
            {
                updateConfig.ProxyConfig = Zentato.Net.Proxy.ProxyConfig.Load();
            }

            if (updateConfig.InstalledProductPath == null)
            {
                updateConfig.InstalledProductPath = GetInstalledProductDirectory();
            }

            return updateConfig;
        }

        public void SetUpAppInfo(UpdateConfigurations updateConfig)
        {
            AppInfo appInfo = AppInfo.GetInstance();

            appInfo.UpdateConfig = updateConfig;
            appInfo.UpdateControlListsPath = Path.Combine(updateConfig.InstalledProductPath.FullName, @"Program\bin\Update", AppInfo.UPDATELISTS);

            string updateControlListFile = Path.Combine(updateConfig.InstalledProductPath.FullName, @"Program\bin\Update", AppInfo.UPDATECONTROLLISTFILE);
            appInfo.AddData(AppInfo.UPDATECONTROLLISTFILE, updateControlListFile);

            // A library argument takes precedence over the stored SystemId. Either value passes
            // through LibraryIdFix.ToKey before it is stored.
            string library = StartupArgs.GetLibray(Args);

            if (string.IsNullOrEmpty(library))
            {
                library = updateConfig.SystemId;
            }

            appInfo.AddData(AppInfo.LIBRARYID, LibraryIdFix.ToKey(library));
            // SYSTEMPATH defaults to the installed folder, and AddData overwrites it when a
            // system-path argument is present.
            appInfo.AddData(AppInfo.SYSTEMPATH, updateConfig.InstalledProductPath.FullName);
            string systemPath = StartupArgs.GetSystemPath(Args);
            if (!string.IsNullOrEmpty(systemPath))
            {
                appInfo.AddData(AppInfo.SYSTEMPATH, systemPath);
            }

            appInfo.AddData(AppInfo.STARTUPARGS, Args);
            appInfo.AddData(AppInfo.ISUPDATEREVISION, StartupArgs.IsUpdateRevision(Args));
            appInfo.AddData(AppInfo.SILENTMODE, StartupArgs.SilentMode(Args));

            var product = DataProvider.GetInstance().GetProduct(appInfo.UpdateConfig.SerialNumber);

            // This default executable path is replaced when the product's type is Production. With
            // no product, the default stays.
            appInfo.AddData(AppInfo.EXEPATH, @"Program\bin\Zentato5.exe");

            if (product != null)
            {
                if (product.ProductType == Zentato.Entities.Enums.ProductType.Production)
                {
                    appInfo.AddData(AppInfo.EXEPATH, @"Program\bin\Zentato.Production.exe");
                }
            }
        }

        private UpdateConfigurations GetUpdateConfigurations()
        {
            try
            {
                DirectoryInfo installedDirectory = GetInstalledProductDirectory();
                ZentatoRepositoryService res = new ZentatoRepositoryService();

                string repistryFilePath = res.GetRegistryFilePath(installedDirectory);

                if (!File.Exists(repistryFilePath)) return null;

                var xDonwloaded = res.GetZentatoInfo(repistryFilePath);

                return UpdateConfigurations.Load(xDonwloaded, installedDirectory);

            }
            catch (System.Exception)
            {
                return null;
            }
        }

        private DirectoryInfo GetCurrentDirectory()
        {
            return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
        }

        private DirectoryInfo GetInstalledProductDirectory()
        {
            // Example: a base directory of X\A\B\C\ gives X.
            return GetCurrentDirectory().Parent.Parent.Parent;
        }

        /// <summary>
        /// Any failure, or a missing product, yields null and leaves SystemId unset.
        /// </summary>
        private string GetLibrary(string serialNumber)
        {
            try
            {
                var product = DataProvider.GetInstance().GetProduct(serialNumber);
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
    }
}
