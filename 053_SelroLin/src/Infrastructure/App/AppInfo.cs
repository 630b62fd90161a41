/*
 * Holds process-wide application state in one eagerly created instance: a string-keyed bag of
 * values written with AddData and read with GetData, plus the update configuration and the
 * control-list path. The public constants are the keys other classes use for that bag, so a writer
 * and its readers must use the same constant. Service addresses are read once from the application
 * settings when the type is first touched. IsInUpdatePeriod decides from UpdateConfig whether a
 * new update check is due, and ProductTempPath builds a per-library temporary folder from the
 * stored LIBRARYID value.
 */
using SelroLin.Infrastructure.Managers;
using SelroLin.Infrastructure.Repository;
using SelroLin.Models.Enums;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using UP = SelroLin.JaldaRen;
using PC = SelroLin.JaldaRen;
using Zentato.Entities;
using SelroLin.JaldaRen;

namespace SelroLin.Infrastructure.App
{
    public class AppInfo
    {
        /// <summary>
        /// Keys for the shared data bag. A new key with the same text as an existing one would
        /// address, and overwrite, that entry.
        /// </summary>
        public const string PRODUCT = "Product";
        public const string ALLPUBLICATIONSPACKAGE = "AllPublicationsPackage";
        public const string COMPONENTFILESLISTS = "ComponentFilesLists";
        public const string FORCEUPDATE = "ForceUpdate";
        public const string SELECTEDCOMPONENTS = "SelectedComponents";
        public const string UPDATECONTROLLISTFILE = "updateControlList.list";
        public const string UPDATELISTS = "UpdateLists";
        public const string PUBLICATIONSPACKAGE = "PublicationsPackage";
        public const string CURRENTPUBLICATIONSPACKAGE = "CurrentPublicationsPackage";
        public const string PUBLICATIONSPACKAGECOUNT = "PublicationsPackageCount";
        public const string PUBLICATIONLISTS = "PublicationsLists";
        public const string CONTAINERLIST = "publicationslist";
        public const string ISAUTOMATIC = "IsAutomatic";
        public const string SILENTMODE = "SilentMode";
        public const string ISTRAYICON = "IsTrayIcon";
        public const string LIBRARYID = "LibraryId";
        public const string SYSTEMPATH = "SystemPath";
        public const string SELROLIN = "SelroLin";
        public const string AUTOMATICCHECK = "AutomaticCheck";
        public const string CURRENTSELECTEDPROGRAMID = "CurrentSelectedProgramId";
        public const string INSTALLUPDATE = "InstallUpdate";
        public const string ISUPDATEREVISION = "IsUpdateRevision";
        public const string STARTUPARGS = "StartupArgs";
        public const string OPENPROMOB = "OpenZentato";
        public const string PRODUCTRELATEDCOMPONENT = "ProductRelatedComponent";
        public const string LICENSE = "License";
        public const string SYSTEMPLUGINS = "SystemPlugins";
        public const string EXEPATH = "ExePath";
        /// <summary>
        /// Same text as SELROLIN, so both constants address the same entry.
        /// </summary>
        public const string UPDATE = "SelroLin";

        /// <summary>
        /// Read once when the type is initialized; a key absent from the application settings
        /// leaves the field null.
        /// </summary>
        public static readonly string ProductsServiceUri = ConfigurationManager.AppSettings["productsService"];
        public static readonly string PublicationsServiceUri = ConfigurationManager.AppSettings["publicationsService"];
        public static readonly string ActivationServiceUri = ConfigurationManager.AppSettings["activationService"];
        public static readonly string AccountsServiceUri = ConfigurationManager.AppSettings["WebApiAccounts"];
        public static readonly string UsersSystemsService = ConfigurationManager.AppSettings["usersSystemsService"];
        /// <summary>
        /// Created with the type, so every GetInstance call returns this one object and all callers
        /// share _appData.
        /// </summary>
        private static AppInfo instance = new AppInfo();
        
        private Dictionary<string, object> _appData;
        public string UpdateControlListsPath { get; set; }
        public UpdateConfigurations UpdateConfig { get; set; }
        public string ProductTempPath
        {
            get
            {                
                // Example: LIBRARYID "ABC" gives <temp>\pu_ABC. When LIBRARYID is unset, GetData
                // returns null and the folder name is just "pu_".
                return Path.Combine(Path.GetTempPath(), "pu_" + GetInstance().GetData<string>(LIBRARYID));
            }
        }

        public bool IsInUpdatePeriod
        {
            get
            {
                if (UpdateConfig == null) return false;

                int interval = 1;

                // An interval of 0 is treated as one day and written back into UpdateConfig, so
                // reading this property can change state.
                if (UpdateConfig.Interval == 0)
                {
                    UpdateConfig.Interval = 1;
                }
                else
                {
                    interval = UpdateConfig.Interval;
                }

                // Example: LastRun at noon with Interval 3 gives false until noon three days
                // later, then true. Without a LastRun the check is always due.
                if (UpdateConfig.LastRun != null)
                {
                    DateTime baseDate = UpdateConfig.LastRun.Value;
                    DateTime lastUpdate = baseDate.AddDays(interval);

                    if (DateTime.Now < lastUpdate)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private AppInfo()
        {
            _appData = new Dictionary<string, object>();
        }

        public static AppInfo GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// Add throws on a duplicate key, and the catch replaces the old value, so AddData works as
        /// insert-or-overwrite. A null key makes Remove throw as well, and that exception leaves
        /// the method.
        /// </summary>
        public void AddData(string key, object value)
        {
            try
            {
                _appData.Add(key, value);
            }
            catch
            {
                _appData.Remove(key);
                _appData.Add(key, value);
            }
        }

        /// <summary>
        /// A missing key yields default(T), such as null or false. A stored value of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public T GetData<T>(string key)
        {
            if (_appData.ContainsKey(key))
            {
                return (T)_appData[key];
            }

            return default(T);
        }
    }
}
