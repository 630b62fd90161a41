/*
 * Builds and filters the list of publication packages offered for update, and maintains the local
 * control lists that record each installed component's files. Packages come from the data provider
 * for the configured serial number. Callers then narrow them to one program and drop items that
 * are already current, judged by control-list versions, the installed-component index or a file
 * comparison. Control lists are XML files under UpdateControlListsPath, named by component id with
 * a LibraryId prefix for library types, and indexed by the file whose path is stored under
 * "updateControlList.list" in AppInfo. DownloadControlLists fetches one list from the first server
 * that answers, unzips it and reads it, decrypting it when needed.
 */
using Zentato.Entities;
using Zentato.Entities.Enums;
using Zentato.Publication;
using Zentato.Publication.Entities;
using Zentato.Publication.Entities.Download;
using Zentato.Publication.Services.Download;
using SelroLin.Components.Comparer;
using SelroLin.Components.Extensions;
using Symeza.DataAccess.Infrastructure;
using SelroLin.Infrastructure.App;
using SelroLin.Components;
using SelroLin.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using File = System.IO.File;
using System.Linq;
using Cryptographer = Symeza.Cryptography.Cryptographer;
using System.Xml.Linq;
using System.Net;

namespace SelroLin.Infrastructure.Helpers
{
    public class PublicationsHelper
    {
        /// <summary>
        /// Name of the control list file extracted from the downloaded archive; the archive itself
        /// is saved under this name plus ".zip".
        /// </summary>
        private const string CONTROLLIST = "ControlList.xml";

        /// <summary>
        /// Product Id for Zentato Program
        /// </summary>
        private const int PROMOBCOMPONENTID = 1;

        public static List<PublicationPackageItem> GetPublicationsPackages(bool forceNewCheck = false)
        {
            var dataProvider = DataProvider.GetInstance();

            var publicationPackageItems = dataProvider.GetPublicationsPackage(AppInfo.GetInstance().UpdateConfig.SerialNumber);

            // Runs before the list is returned. It rewrites the index on disk so that it drops
            // entries whose component is absent from this fresh package list, and it deletes their
            // control list files.
            RemoveIncorrectComponentsList(publicationPackageItems);

            return publicationPackageItems;
        }

        /// <summary>
        /// Narrows the packages to the chosen program through an extension method, checks that
        /// component kinds are not duplicated, and finally removes every Zentato program entry
        /// except the selected one.
        /// </summary>
        public static List<PublicationPackageItem> GetPublicationsPackagesByProgramId(List<PublicationPackageItem> publicationPackageItems, int programPublicationId)
        {
            var publications = publicationPackageItems.GetPublicationsBySelectedProgram(programPublicationId);

            // Each program may carry at most one SystemPlugin and at most one LibraryPlugin; two
            // SystemPlugins, for example, make the method throw instead of returning.
            if (publications.Where(p => p.eComponentType == eComponentType.SystemPlugin).Count() > 1 ||
                publications.Where(p => p.eComponentType == eComponentType.LibraryPlugin).Count() > 1)
            {
                throw new Exception("There are more than one component type");
            }

            // When no item is visible on the UI, every item is dropped, so the caller receives an
            // empty list.
            if (publications.All(p => p.IsVisibleOnUI == false))
            {
                publications.RemoveAll(p => p.IsVisibleOnUI == false);
            }

            // Remove o programa não selecionado
            publications.RemoveAll(p => p.eComponentType == eComponentType.Zentato && p.PublicationId != programPublicationId);

            return publications;
        }

        /// <summary>
        /// Picks the newest Zentato program publication. It returns 0 for a null or empty list, or
        /// when the list holds no program entry.
        /// </summary>
        public static int GetDefaultProgramPublicationId(List<PublicationPackageItem> publicationsPackage)
        {
            if (publicationsPackage == null || publicationsPackage.Count == 0)
            {
                return 0;
            }

            // OrderBy is stable, so the second sort by version decides and entries with equal
            // versions keep their date order; LastOrDefault then takes the highest version and,
            // among ties, the latest date. Example: 2.0, 2.1 at date D1 and 2.1 at a later date D2
            // gives the 2.1 dated D2.
            var packLasteProgram = publicationsPackage.Where(p => p.eComponentType == eComponentType.Zentato).OrderBy(p => p.PublicationDate).
                OrderBy(p => p.PublicationVersion, new ComparerVersion()).LastOrDefault();

            if (packLasteProgram == null)
            {
                return 0;
            }

            return packLasteProgram.PublicationId;
        }

        /// <summary>
        /// Caches the selected program in AppInfo under "CurrentSelectedProgramId", where 0 means
        /// none is chosen yet. The default is computed and stored on first use; if that default is
        /// itself 0, it is recomputed on every call.
        /// </summary>
        public static int GetCurrentProgramPublicationId(List<PublicationPackageItem> publicationsPackage)
        {
            if (AppInfo.GetInstance().GetData<int>("CurrentSelectedProgramId") == 0)
            {
                var currentProgramId = GetDefaultProgramPublicationId(publicationsPackage);
                AppInfo.GetInstance().AddData("CurrentSelectedProgramId", currentProgramId);
            }

            return AppInfo.GetInstance().GetData<int>("CurrentSelectedProgramId");
        }

        /// <summary>
        /// Returns a new list without the items whose local control list records exactly the
        /// publication's version; the list passed in is left unchanged. When no control list file
        /// exists, an empty UpdateFilesList is used, and the item is kept if its Version is null.
        /// </summary>
        public static List<PublicationPackageItem> RemoveUpdatedPublications(List<PublicationPackageItem> publicationsPackageItem)
        {
            List<PublicationPackageItem> publicationsToRemove = new List<PublicationPackageItem>();

            var publications = publicationsPackageItem.ToList();

            publications.ForEach(p =>
            {
                var componentName = p.ComponentId.ToString();
                // Library plugins, templates and packs have control lists named LibraryId, an
                // underscore and the component id; with library "L1" and component 42 that gives
                // "L1_42". Other types use the bare id "42".
                if (p.eComponentType == eComponentType.LibraryPlugin || p.eComponentType == eComponentType.LibraryTemplate || p.eComponentType == eComponentType.LibraryPack)
                {
                    componentName = AppInfo.GetInstance().GetData<string>("LibraryId") + "_" + componentName;
                }

                var fileName = Path.Combine(AppInfo.GetInstance().UpdateControlListsPath, componentName);

                var filesList = new UpdateFilesList();

                if (File.Exists(fileName))
                {
                    filesList = XmlObjectSerializer<UpdateFilesList>.Load(fileName);
                }

                // Only an exact match (CompareVersion returning 0) marks the item as current; an
                // older or newer recorded version keeps it in the result.
                if (filesList.Version == null || filesList.Version.CompareVersion(p.PublicationVersion) != 0)
                {
                    return;
                }

                publicationsToRemove.Add(p);
            });

            if (publicationsToRemove.Count <= 0)
            {
                return publications;
            }

            // Removal waits until the loop ends, because List.ForEach throws if the list it walks
            // is changed inside the callback.
            publicationsToRemove.ForEach(p => publications.Remove(p));

            return publications;
        }

        /// <summary>
        /// Remove publicação que está instalada de Atualização
        /// </summary>
        /// <param name="publicationsPackageItem"></param>
        /// <returns></returns>
        public static List<PublicationPackageItem> RemoveInstalledPublications(List<PublicationPackageItem> publicationsPackageItem)
        {
            // Unlike the version-based filters, this method changes and returns the same list
            // instance it received. If the index cannot be loaded, the list comes back untouched.
            var updateControlListPath = AppInfo.GetInstance().GetData<string>("updateControlList.list");

            if (File.Exists(updateControlListPath))
            {
                var componentControls = new UpdateControlList();
                try
                {
                    componentControls = XmlObjectSerializer<UpdateControlList>.Load(updateControlListPath);
                }
                catch
                {
                    return publicationsPackageItem;
                }

                if (componentControls.ComponentControl != null && componentControls.ComponentControl.Count > 0)
                {
                    foreach (var component in componentControls.ComponentControl)
                    {
                        // Matches on PublicationId, so an installed component whose recorded
                        // publication differs from the offered one is not removed.
                        var publication = publicationsPackageItem.FirstOrDefault(p => p.PublicationId == component.PublicationId);
                        if (publication != null)
                        {
                            publicationsPackageItem.Remove(publication);
                        }
                    }
                }
            }

            return publicationsPackageItem;
        }

        /// <summary>
        /// Remove publicação que está instalada de Atualização
        /// </summary>
        /// <param name="publicationsPackageItem"></param>
        /// <returns></returns>
        public static List<PublicationPackageItem> RemoveUpdatedPublications(List<PublicationPackageItem> publicationsPackageItem, List<ComponentFilesList> componentFilesLists)
        {
            // Works on a copy, so the foreach over the original list can continue while items
            // leave the result.
            var publications = publicationsPackageItem.ToList();

            var libraryId = AppInfo.GetInstance().GetData<string>("LibraryId");

            foreach (var item in publicationsPackageItem)
            {
                var componentName = item.ComponentId.ToString();
                if (item.eComponentType == eComponentType.LibraryPlugin || item.eComponentType == eComponentType.LibraryTemplate || item.eComponentType == eComponentType.LibraryPack)
                {
                    componentName = libraryId + "_" + componentName;
                }

                var fileName = Path.Combine(AppInfo.GetInstance().UpdateControlListsPath, componentName);

                var filesList = new UpdateFilesList();

                if (File.Exists(fileName))
                {
                    filesList = XmlObjectSerializer<UpdateFilesList>.Load(fileName);
                }

                // An item with no ComponentFilesList for its component id stays in the result.
                var componentFilesList = componentFilesLists.FirstOrDefault(c => c.ComponentID == item.ComponentId);

                if (componentFilesList != null)
                {
                    // The item is dropped when PackageDownloadUpdate, built from the server list,
                    // the local list and the publication, reports no items.
                    if (new PackageDownloadUpdate(componentFilesList, filesList, item, null).AllItems.Count() == 0)
                    {
                        publications.Remove(item);
                    }
                }

            }

            return publications;
        }

        /// <summary>
        /// Download the ControlList
        /// </summary>
        /// <param name="publication"></param>
        /// <param name="servers"></param>
        /// <param name="publicationsContainerSasToken"></param>
        /// <returns></returns>
        public static ComponentFilesList DownloadControlLists(PublicationPackageItem publication, List<Server> servers, string publicationsContainerSasToken)
        {
            // A new GUID folder under the temp path keeps each download's files apart; the folder
            // is deleted recursively after the list is parsed.
            var fileGuid = Guid.NewGuid().ToString();
            var pathDownload = Path.Combine(Path.GetTempPath(), "lists", fileGuid);
            if (!Directory.Exists(pathDownload))
            {
                Directory.CreateDirectory(pathDownload);
            }

            var downloadedControlList = Path.Combine(pathDownload, CONTROLLIST + ".zip");

            var serverAddress = new DownloadService();
            serverAddress.Proxy = AppInfo.GetInstance().UpdateConfig.ProxyConfig.WebProxy;

            Exception exceptionDownloadController = null;
            
            // Servers are tried in order. The first successful download stops the loop and clears
            // any earlier error, so an exception is rethrown only when the last server attempted
            // has failed.
            foreach (var server in servers)
            {
                string pathController = Path.Combine(server.Uri, server.StorageList, publication.PublicationId.ToString());
                string pathControllerToDonwload = pathController.Replace("\\", "/") + publicationsContainerSasToken;

                try
                {
                    serverAddress.DownloadFile(pathControllerToDonwload, downloadedControlList);
                    exceptionDownloadController = null;
                    break;
                    
                }
                catch(Exception ex)
                {
                    exceptionDownloadController = ex;
                    continue;
                }
            }

            if (exceptionDownloadController != null)
            {
                throw exceptionDownloadController;
            }

            var controllListPath = Path.Combine(pathDownload, CONTROLLIST);

            // Removes any leftover extracted file so that the list read next comes from this
            // archive.
            if (File.Exists(controllListPath))
            {
                File.Delete(controllListPath);
            }

            SymeZa.Zip.Descompactar(downloadedControlList, pathDownload);

            ComponentFilesList componentFilesList = null;

            // The list may arrive as plain XML or encrypted. A failed plain load leads to
            // decrypting the file, saving it back as XML and loading it again; a failure in that
            // second attempt propagates to the caller.
            try
            {
                componentFilesList = XmlObjectSerializer<ComponentFilesList>.Load(controllListPath);
            }
            catch
            {
                var xdoc = XElement.Parse(new Cryptographer("CONTROL_LIST_KEY_PLACEHOLDER").ReadEncryptedFile(controllListPath));
                xdoc.Save(controllListPath);
                componentFilesList = XmlObjectSerializer<ComponentFilesList>.Load(controllListPath);
            }

            Directory.Delete(pathDownload, true);

            // The log entry records the local time together with the component and publication ids
            // read from the list.
            var log = DateTime.Now.ToLongTimeString() + " - ComponentId: " + componentFilesList.ComponentID.ToString()
                + " - PublicationId: " + componentFilesList.PublicationId.ToString();

            UpdateLogLocal.GetInstance().Register(Components.Enums.eUpdateActions.DownloadingComponentList, UpdateResources.ComponentListDonwloaded, true, log);

            return componentFilesList;
        }

        /// <summary>
        /// Verify if has controlList
        /// </summary>
        /// <returns></returns>
        public static bool HasUpdateLists()
        {
            // Reports whether every indexed component has a readable control list with at least
            // one file. It returns false on the first missing, unreadable or empty list, and false
            // when the index is absent or has no entries collection. An index that cannot be
            // parsed also wipes the control-lists folder, and an empty entries collection yields
            // true.
            var updateControlListPath = AppInfo.GetInstance().GetData<string>("updateControlList.list");

            if (!File.Exists(updateControlListPath))
            {
                return false;
            }

            var componentControls = new UpdateControlList();
            try
            {
                componentControls = XmlObjectSerializer<UpdateControlList>.Load(updateControlListPath);
            }
            catch
            {
                DeleteIncorretUpdateLists();
                return false;
            }

            if (componentControls.ComponentControl == null)
            {
                return false;
            }

            foreach (var component in componentControls.ComponentControl)
            {
                var fileControlPath = Path.Combine(AppInfo.GetInstance().UpdateControlListsPath, component.ListName);

                var componentFilesList = new UpdateFilesList();

                if (!File.Exists(fileControlPath))
                {
                    return false;
                }

                try
                {
                    componentFilesList = XmlObjectSerializer<UpdateFilesList>.Load(fileControlPath);
                }
                catch
                {
                    return false;
                }

                if (componentFilesList.ComponentFiles == null || componentFilesList.ComponentFiles.Count <= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true as soon as any package lacks its control list file, using the same
        /// LibraryId naming rule; an empty package list gives false.
        /// </summary>
        public static bool IsMissingUpdateLists(List<PublicationPackageItem> publicationPackageItems)
        {
            var libraryId = AppInfo.GetInstance().GetData<string>("LibraryId");
            foreach (var publicationPackageItem in publicationPackageItems)
            {
                var controlListName = publicationPackageItem.ComponentId.ToString();
                if (publicationPackageItem.eComponentType == eComponentType.LibraryPlugin ||
                    publicationPackageItem.eComponentType == eComponentType.LibraryTemplate ||
                    publicationPackageItem.eComponentType == eComponentType.LibraryPack)
                {
                    controlListName = libraryId + "_" + controlListName;
                }

                var updateControlList = Path.Combine(AppInfo.GetInstance().UpdateControlListsPath, controlListName);

                if (!File.Exists(updateControlList))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes the whole control-lists folder recursively and swallows any failure, including a
        /// folder that does not exist.
        /// </summary>
        public static void DeleteIncorretUpdateLists()
        {
            try
            {
                Directory.Delete(AppInfo.GetInstance().UpdateControlListsPath, true);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Removes the LibraryPack items whose ComponentProductId does not match any plugin the
        /// data provider authorizes for productId; when none is authorized, every LibraryPack item
        /// goes.
        /// </summary>
        private static void RemoveUnauthorizedComponents(List<PublicationPackageItem> publications, int productId)
        {
            List<PublicationPackageItem> publicationsToRemove = new List<PublicationPackageItem>();

            var systemPlugins = publications.Where(p => p.eComponentType == eComponentType.LibraryPack);

            var systemPluginsAuthorizedByComponentProductCode = DataProvider.GetInstance().GetSystemPlugins(productId);

            if (systemPluginsAuthorizedByComponentProductCode == null || systemPluginsAuthorizedByComponentProductCode.Count == 0)
            {
                publicationsToRemove.AddRange(systemPlugins);
            }
            else
            {
                foreach (var item in systemPlugins)
                {
                    if ((systemPluginsAuthorizedByComponentProductCode == null
                         || !systemPluginsAuthorizedByComponentProductCode.Any(p => p != null && p.Id == item.ComponentProductId)))
                    {
                        publicationsToRemove.Add(item);
                    }
                }
            }

            // systemPlugins is a lazy query over publications, so items are removed only after the
            // query has been fully enumerated into publicationsToRemove.
            publicationsToRemove.ForEach(p => publications.Remove(p));
        }

        /// <summary>
        /// Drops from the on-disk index every entry whose component id is absent from the package
        /// list, deletes that entry's control list file when present, and saves the index back. An
        /// absent or unreadable index, or one with null entries, is left as it is.
        /// </summary>
        private static void RemoveIncorrectComponentsList(List<PublicationPackageItem> publications)
        {
            var updateControlList = AppInfo.GetInstance().GetData<string>("updateControlList.list");
            if (!File.Exists(updateControlList))
            {
                return;
            }

            var componentControls = new UpdateControlList();
            try
            {
                componentControls = XmlObjectSerializer<UpdateControlList>.Load(updateControlList);
            }
            catch
            {
                return;
            }

            if (componentControls.ComponentControl == null)
            {
                return;
            }

            var componentListToRemove = new List<ComponentControl>();

            componentControls.ComponentControl.ForEach(c =>
            {
                if (publications.Any(p => p.ComponentId == c.ComponentId))
                {
                    return;
                }

                // The entry is queued before the file checks, so it leaves the index even when its
                // file is missing or cannot be deleted.
                componentListToRemove.Add(c);

                var fileName = Path.Combine(AppInfo.GetInstance().UpdateControlListsPath, c.ListName);

                var filesList = new UpdateFilesList();

                if (!File.Exists(fileName))
                {
                    return;
                }

                try
                {
                    File.Delete(fileName);
                }
                catch 
                {
                    return;
                }
            });

            // Entries are removed after ForEach finishes, since List.ForEach rejects changes to
            // the list it is walking.
            componentListToRemove.ForEach(c => componentControls.ComponentControl.Remove(c));

            XmlObjectSerializer<UpdateControlList>.Save(componentControls, AppInfo.GetInstance().GetData<string>("updateControlList.list"));
        }

        /// <summary>
        /// Compares only the first two version parts; for example, "5.1.3" and "5.1.8" both become
        /// "5.1" and count as the same.
        /// </summary>
        private static bool IsSameZentatoYearVersion(string version, string currentVersion)
        {
            var parsedCurrentVersion = ParseToZentatoYearVersion(currentVersion);

            return ParseToZentatoYearVersion(version).CompareVersion(parsedCurrentVersion) == 0;
        }

        /// <summary>
        /// Keeps the first two dot-separated parts, so "5.1.3" becomes "5.1"; a version with fewer
        /// than two parts returns string.Empty.
        /// </summary>
        private static string ParseToZentatoYearVersion(string version)
        {
            var versions = version.Split('.');
            if (versions.Count() >= 2)
            {
                return string.Format("{0}.{1}", versions[0], versions[1]);
            }

            return string.Empty;
        }
    }
}
