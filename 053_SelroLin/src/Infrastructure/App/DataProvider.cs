/*
 * Serves as the central access point to the remote product, publication, license and user-system
 * services through one shared instance. Its constructor fetches an auth header, builds a single
 * WebApiRequester with it, and hands that requester and the resolved service addresses to each
 * repository. Several getters cache their result in AppInfo's data bag under fixed keys, so the
 * first non-null result in the process decides what later calls return. The class also reads the
 * local version file, found by walking up from the executable folder, and posts hardware
 * information with failures only logged.
 */
using System.Configuration;
using System;
using System.Collections.Generic;
using System.Management;
using SelroLin.Infrastructure.Repository;
using Zentato.Entities;
using SelroLin.Model.Updates.Entities;
using SelroLin.Models;
using SelroLin.Models.Enums;
using SelroLin.Infrastructure.DomainEntities;
using System.Threading.Tasks;
using SelroLin.Infrastructure.Managers;
using Symeza.DataAccess.Services;
using Symeza.DataAccess.Enums;
using Zentato.Publication.Repositories;
using System.IO;
using File = System.IO.File;
using System.Xml.Linq;
using System.Linq;
using SelroLin.Hardware.Services;
using SelroLin.Hardware.Models;
using SelroLin.Hardware.Repositories;
using SelroLin.Components;
using SelroLin.Components.Extensions;
using Zentato.Net.Proxy;
using Zentato.Security;
using System.Net.Http.Headers;
using Zentato.Security.Providers;

namespace SelroLin.Infrastructure.App
{
    public class DataProvider
    {
        /// <summary>
        /// Built by the static initializer, so the first use of DataProvider runs the constructor
        /// below, including the blocking auth request. An exception there surfaces as a
        /// TypeInitializationException.
        /// </summary>
        private static DataProvider instance = new DataProvider();
        private readonly ProductsRepository _productsRepository;
        private readonly PublicationsServiceRepository _publicationsServiceRepository;
        private readonly LicensesRepository _licenseRepository;
        private readonly UsersSystemsRepository _usersSystemsRepository;
        private readonly PublicationsRepository _publicationsRepository;

        private DataProvider()
        {
            // The header is fetched on the thread pool, and the constructor blocks until it is
            // ready. Every repository then shares this one requester and its header.
            var getHeader = Task.Run(() => AuthHeaderProvider.GetAuthHeader());

            var _webApiReq = new WebApiRequester(eMediaType.JsonType, getHeader.GetAwaiter().GetResult());

            string urlProducts = AppInfo.ProductsServiceUri;
            string urlPublications = AppInfo.PublicationsServiceUri;
            // Only the licenses address has a built-in fallback when its setting is missing. The
            // users-systems address is never replaced by the Services map below.
            string urlLicenses = ConfigurationManager.AppSettings["licensesService"] ?? "https://api.vendor.example";
            string urlUsersSystems = AppInfo.UsersSystemsService;
            // Service addresses found here replace the configured ones. A key missing from the
            // Services map keeps the configured URL for that repository.
            if (ConnectionUpManager.GetInstance().Services != null)
            {
                if (ConnectionUpManager.GetInstance().Services.TryGetValue(eConnectionService.ProductsService, out string serviceProducts)) urlProducts = serviceProducts;
                if (ConnectionUpManager.GetInstance().Services.TryGetValue(eConnectionService.PublicationsService, out string servicePublications)) urlPublications = servicePublications;
                ConnectionUpManager.GetInstance().Services.TryGetValue(eConnectionService.AccountsService, out string urlAccounts);
            }

            _productsRepository = new ProductsRepository(_webApiReq, urlProducts);
            _publicationsServiceRepository = new PublicationsServiceRepository(_webApiReq, urlPublications);
            _licenseRepository = new LicensesRepository(_webApiReq, urlLicenses);
            _usersSystemsRepository = new UsersSystemsRepository(_webApiReq, urlUsersSystems);
            // This repository receives no service address.
            _publicationsRepository = new PublicationsRepository(_webApiReq);
        }

        public static DataProvider GetInstance()
        {
            return instance;
        }

        public List<PublicationPackageItem> GetPublicationsPackage(string serialNumber)
        {
            // Always calls the service and overwrites ALLPUBLICATIONSPACKAGE, then returns the
            // value just stored, so callers get the same list that other classes read from
            // AppInfo.
            List<PublicationPackageItem> publicationsPackage = _publicationsServiceRepository.GetPublicationsPackage(serialNumber);
            AppInfo.GetInstance().AddData(AppInfo.ALLPUBLICATIONSPACKAGE, publicationsPackage);
            return AppInfo.GetInstance().GetData<List<PublicationPackageItem>>(AppInfo.ALLPUBLICATIONSPACKAGE);
        }

        public License GetLicense(string serialNumber)
        {
            // The cache key ignores serialNumber: once a non-null license is stored, every call
            // returns it, whatever serial is passed. A null result is stored but still looks
            // uncached, so the next call asks the service again.
            if (AppInfo.GetInstance().GetData<License>(AppInfo.LICENSE) == null)
            {
                var license = _licenseRepository.GetLicense(serialNumber);
                AppInfo.GetInstance().AddData(AppInfo.LICENSE, license);
            }

            return AppInfo.GetInstance().GetData<License>(AppInfo.LICENSE);
        }

        public void PostUpdates(List<Updates> updates)
        {
            _publicationsServiceRepository.PostUpdates(updates);
        }

        public LicenseProduct GetProduct(string serialNumber)
        {
            // The license's ERPProductId selects the first active product. If that product has
            // PublicationLinkedToLibrary set, the product found by its Library id replaces it
            // before caching. As in GetLicense, the cached value ignores later serial numbers.
            if (AppInfo.GetInstance().GetData<LicenseProduct>(AppInfo.PRODUCT) == null)
            {
                License license = GetLicense(serialNumber);
                LicenseProduct product = GetProductByERPProductId(license.ERPProductId);

                if (product.PublicationLinkedToLibrary)
                {
                    product = GetProductByLibraryID(product.Library);
                }

                AppInfo.GetInstance().AddData(AppInfo.PRODUCT, product);
            }

            return AppInfo.GetInstance().GetData<LicenseProduct>(AppInfo.PRODUCT);
        }

        public LicenseProduct GetProductByERPProductId(int erpProductId)
        {
            var products = _productsRepository.GetProductByERPProductID(erpProductId);
            if (products == null) return null;
            // Returns null when the service returns no list or when no product in the list is
            // active.
            return products.FirstOrDefault(p => p.Active);
        }

        public LicenseProduct GetProductByLibraryID(string libraryId)
        {
            return _productsRepository.GetProductByLibraryID(libraryId);
        }

        public ProductRelatedComponent GetProductRelatedComponentByProductId(int productId)
        {
            // Cached under one key regardless of productId, the same way GetProduct is.
            if (AppInfo.GetInstance().GetData<ProductRelatedComponent>(AppInfo.PRODUCTRELATEDCOMPONENT) == null)
            {
                ProductRelatedComponent productRelatedComponent = _publicationsServiceRepository.GetProductRelatedComponentByProductId(productId);
                AppInfo.GetInstance().AddData(AppInfo.PRODUCTRELATEDCOMPONENT, productRelatedComponent);
            }
            return AppInfo.GetInstance().GetData<ProductRelatedComponent>(AppInfo.PRODUCTRELATEDCOMPONENT);
        }

        /// <summary>
        /// Requires UpdateConfig to be set. The numeric ComponentTypeId is turned into text and
        /// parsed back as the enum: 2 becomes "2" and then the member with value 2. Enum.Parse
        /// accepts a number even when no member has that value.
        /// </summary>
        public Zentato.Entities.Enums.eComponentType GetComponentType()
        {
            int productId;
            string serialNumber = AppInfo.GetInstance().UpdateConfig.SerialNumber;
            LicenseProduct product = GetProduct(serialNumber);
            productId = product.Id;
            ProductRelatedComponent productRelatedComponent = GetProductRelatedComponentByProductId(productId);
            return (Zentato.Entities.Enums.eComponentType)Enum.Parse(typeof(Zentato.Entities.Enums.eComponentType), productRelatedComponent.ComponentTypeId.ToString());
        }

        public Zentato.Entities.Enums.eComponentType GetComponentType(int componentId)
        {
            ComponentType componentType = _publicationsServiceRepository.GetComponentType(componentId);
            if (componentType != null)
            return componentType.eComponentType;
            // Unknown component ids fall back to the Zentato type.
            return Zentato.Entities.Enums.eComponentType.Zentato;
        }

        public List<LicenseProduct> GetPluginsProducts(string serialNumber)
        {
            List<License> licenses = _licenseRepository.GetPluginsLicenses(serialNumber);

            // Returns null, not an empty list, when the serial has no plugin licenses. Licenses
            // with ERPProductId 0, or with no active product, are skipped, so the result can still
            // be empty.
            if (licenses == null || licenses.Count == 0)
            {
                return null;
            }

            var products = new List<LicenseProduct>();

            foreach (License license in licenses)
            {
                if (license.ERPProductId != 0)
                {
                    LicenseProduct lp = GetProductByERPProductId(license.ERPProductId);

                    if (lp != null)
                    {
                        products.Add(lp);
                    }
                }
            }

            return products;
        }

        public List<License> GetPlugins(string serialNumber)
        {
            List<License> plugins = _licenseRepository.GetPluginsLicenses(serialNumber);
            if (plugins == null)
            {
                return null;
            }

            // ToList returns a new list, so callers can change it without altering the
            // repository's result.
            return plugins.ToList();
        }

        public void PutLicenseLastUpdate(string serialNumber)
        {
            _licenseRepository.PutLicenseLastUpdate(serialNumber);
        }

        public List<SystemPlugin> GetSystemPlugins(int productId)
        {            
            // Cached like GetProduct: the first stored non-null list is returned for every
            // productId.
            if (AppInfo.GetInstance().GetData<List<SystemPlugin>>(AppInfo.SYSTEMPLUGINS) == null)
            {
                List<SystemPlugin> systemPlugins = _productsRepository.GetSystemPlugins(productId);
                AppInfo.GetInstance().AddData(AppInfo.SYSTEMPLUGINS, systemPlugins);
            }
            return AppInfo.GetInstance().GetData<List<SystemPlugin>>(AppInfo.SYSTEMPLUGINS);
        }

        public string GetProgramVersionByZentatoVersionFile()
        {
            string programVersion = string.Empty;

            string zentatoVersionFile = GetZentatoVersionFile();

            if (!File.Exists(zentatoVersionFile))
            {
                return string.Empty;
            }

            XElement xml = XElement.Load(zentatoVersionFile);

            var releasesInfo = xml.Descendants("ReleaseInfo");
            foreach (XElement releaseInfo in releasesInfo)
            {
                string sVersion = releaseInfo.Attribute("Version") != null ? releaseInfo.Attribute("Version").Value : "0";
                string sRevision = releaseInfo.Attribute("Revision") != null ? releaseInfo.Attribute("Revision").Value : "0";
                string sBuild = releaseInfo.Attribute("Build") != null ? releaseInfo.Attribute("Build").Value : "0";
                string sCommit = releaseInfo.Attribute("Commit") != null ? releaseInfo.Attribute("Commit").Value : "0";

                programVersion = sVersion + "." + sRevision + "." + sBuild + "." + sCommit;
            }
            return programVersion;
        }

        /// <summary>
        /// Walks up from the executable's folder, one parent at a time, until a folder holding
        /// Program\bin\zentato.version is found; empty when the root is passed without a match.
        /// </summary>
        public string GetZentatoVersionFile()
        {
            var currentFolder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            string zentatoVersionFile = string.Empty;

            while (currentFolder != null)
            {
                string zentatoVersionFileFullPath = Path.Combine(currentFolder.FullName, @"Program\bin\zentato.version");

                if (File.Exists(zentatoVersionFileFullPath))
                {
                    zentatoVersionFile = zentatoVersionFileFullPath;
                    break;
                }

                currentFolder = currentFolder.Parent;
            }

            return zentatoVersionFile;
        }

        public List<Server> GetPublicationServers(int publicationId)
        {
            List<Server > servers = _publicationsServiceRepository.GetPublicationServers(publicationId);
            if (servers == null) return null;
            // Sorted ascending by PriorityID, so the lowest value comes first. A null list from
            // the service stays null.
            return servers.OrderBy(s => s.PriorityID).ToList();
        }

        public ApplicationUpdates GetSelroLinVersion(string version, string applicationName, string serialNumber)
        {
            return _publicationsServiceRepository.GetSelroLinVersion(version, applicationName, serialNumber);
        }

        public void PostHardwareInformation(UserSystem hardwareInformation)
        {
            // The send is awaited synchronously. Any exception is logged locally and swallowed, so
            // hardware reporting never stops the caller.
            try
            {
                var updateHardwareInfo = new UsersSystemsService(new WmiService(), _usersSystemsRepository);
                updateHardwareInfo.SendAsync(hardwareInformation).GetAwaiter().GetResult();
            }
            catch(Exception ex)
            {
                UpdateLogLocal.GetInstance().Register(Components.Enums.eUpdateActions.SendingHardwareInformation, "Error", false, ex.Message);
            }
        }
    }
}
