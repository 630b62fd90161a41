/*
 * Gathers the settings and working data of one update run in a single mutable object: identifiers,
 * file paths, mode flags, the licensed product, and the lists of packages, publications and
 * component files. Every property has a private setter and is written only through its Set method,
 * which stores the argument as given without checks or copies, so lists and arrays stay shared
 * with the caller. The parameterless constructor leaves references null, flags false and numbers
 * zero, so callers must set whatever they later read.
 */
using SelroLin.Model.Components.Entities;

using SelroLin.Model.Products.Entities;

using SelroLin.Model.Publications.Entities;

using SelroLin.Model.Updates.Entities;

using System.Collections.Generic;

using System.IO;


namespace SelroLin.Model.Commom.Entities

{

    /// <summary>
    /// Several Set methods differ in name from the property they write: SetSilentMode writes
    /// IsSilentMode, SetLicenseProduct writes Product, SetUpdatePackage writes UpdatePackages and
    /// SetComponentFilesList writes ComponentFilesLists.
    /// </summary>
    public class UpdateConfig

    {

        //Serial Number

        public string SerialNumber { get; private set; }

        public string Library { get; private set; }

        public string SystemId { get; private set; }

        /// <summary>
        /// Stores the LicenseProduct reference as given; this class reads nothing from it.
        /// </summary>
        public LicenseProduct Product { get; private set; }

        /// <summary>
        /// Held as a DirectoryInfo while the other paths are plain strings; its setter does not
        /// check that the folder exists.
        /// </summary>
        public DirectoryInfo InstalledProductPath { get; private set; }

        public string ConfigFilePath { get; private set; }

        public string ProductKey { get; private set; }

        public bool HasUpdateDownloaded { get; private set; }

        public string UpdateControlListsPath { get; private set; }

        /// <summary>
        /// UpdateControlListsPath and UpdateControlListFile are separate strings; nothing here
        /// joins the file to the folder.
        /// </summary>
        public string UpdateControlListFile { get; private set; }

        public string SystemPath { get; private set; }

        /// <summary>
        /// The array reference itself is kept, so later edits made through the caller's array show
        /// up here.
        /// </summary>
        public string[] StartupArgs { get; private set; }

        public bool IsSilentMode { get; private set; }

        public string ExePath { get; private set; }

        public bool IsAutomatic { get; private set; }

        public string UpdateControlFile { get; private set; }

        public bool IsTrayIcon { get; private set; }

        public int CurrentSelectedProgramId { get; private set; }

        public bool ForceUpdate { get; private set; }

        public bool OpenZentato { get; private set; }


        public string ProductTempPath { get; private set; }

        public List<UpdatePackage> UpdatePackages { get; private set; }


        /// <summary>
        /// PublicationPackageItems, SelectedComponents and CurrentPublicationsPackageItems share
        /// one item type but are separate lists set by separate methods; nothing here links their
        /// contents.
        /// </summary>
        public List<PublicationPackageItem> PublicationPackageItems { get; private set; }

        public List<PublicationPackageItem> SelectedComponents { get; private set; }

        public List<PublicationPackageItem> CurrentPublicationsPackageItems { get; private set; }

        public List<ComponentFilesList> ComponentFilesLists { get; private set; }

        /// <summary>
        /// Set on its own through SetPublicationPackageItemsCount; setting PublicationPackageItems
        /// does not update it, so the two can differ.
        /// </summary>
        public int PublicationPackageItemsCount { get; private set; }

        public InstallationData InstallationData { get; private set; }

        public UpdateConfig() { }

        public void SetSerialNumber(string serialNumber)

        {

            SerialNumber = serialNumber;

        }


        public void SetLibrary(string library)

        {

            Library = library;

        }


        public void SetSystemId(string systemId)

        {

            SystemId = systemId;

        }


        public void SetInstalledProductPath(DirectoryInfo installedProductPath)

        {

            InstalledProductPath = installedProductPath;

        }


        public void SetConfigFilePath(string configFilePath)

        {

            ConfigFilePath = configFilePath;

        }


        public void SetProductKey(string productKey)

        {

            ProductKey = productKey;

        }


        public void SetHasUpdateDownloaded(bool hasUpdateDownloaded)

        {

            HasUpdateDownloaded = hasUpdateDownloaded;

        }


        public void SetUpdateControlListsPath(string updateControlListPath)

        {

            UpdateControlListsPath = updateControlListPath;

        }


        public void SetUpdateControlListFile(string updateControlListFile)

        {

            UpdateControlListFile = updateControlListFile;

        }


        public void SetSystemPath(string systemPath)

        {

            SystemPath = systemPath;

        }


        public void SetStartupArgs(string[] startupArgs)

        {

            StartupArgs = startupArgs;

        }


        public void SetSilentMode(bool silentMode)

        {

            IsSilentMode = silentMode;

        }


        public void SetExePath(string exePath)

        {

            ExePath = exePath;

        }


        public void SetIsAutomatic(bool isAutomatic)

        {

            IsAutomatic = isAutomatic;

        }


        public void SetUpdateControlFile(string updateControlFile)

        {

            UpdateControlFile = updateControlFile;

        }


        public void SetIsTrayIcon(bool isTrayIcon)

        {

            IsTrayIcon = isTrayIcon;

        }


        public void SetForceUpdate(bool forceUpdate)

        {

            ForceUpdate = forceUpdate;

        }


        public void SetLicenseProduct(LicenseProduct product)

        {

            Product = product;

        }


        public void SetProductTempPath(string productTempPath)

        {

            ProductTempPath = productTempPath;

        }


        /// <summary>
        /// Replaces the whole list reference; a null argument clears it.
        /// </summary>
        public void SetUpdatePackage(List<UpdatePackage> updatePackages)

        {

            UpdatePackages = updatePackages;

        }


        public void SetSelectedComponents(List<PublicationPackageItem> selectedComponents)

        {

            SelectedComponents = selectedComponents;

        }


        public void SetPublicationPackageItems(List<PublicationPackageItem> publicationPackageItems)

        {

            PublicationPackageItems = publicationPackageItems;

        }


        public void SetCurrentPublicationPackageItems(List<PublicationPackageItem> currentPublicationsPackageItems)

        {

            CurrentPublicationsPackageItems = currentPublicationsPackageItems;

        }


        public void SetComponentFilesList(List<ComponentFilesList> componentFilesLists)

        {

            ComponentFilesLists = componentFilesLists;

        }


        /// <summary>
        /// Keeps the InstallationData instance itself, so later changes to its Parameters can be
        /// seen through this config.
        /// </summary>
        public void SetInstallationData(InstallationData installationData)

        {

            InstallationData = installationData;

        }

        public void SetOpenZentato(bool openZentato)

        {

            OpenZentato = openZentato;

        }


        public void SetPublicationPackageItemsCount(int publicationPackageItemsCount)

        {

            PublicationPackageItemsCount = publicationPackageItemsCount;

        }

    }

}
