/*
 * Holds the rules that decide which files a publication leaves out, as one process-wide instance
 * built the first time the class is used. The constructor fetches the rules XML through
 * PublicationsRepository and falls back to an embedded resource when nothing comes back.
 * RemoveIncorrectFiles removes, in place, files from a caller's list that match the ignored
 * extensions, files or directories. It then passes the reduced list to RemoveInvalidSystemFiles,
 * which drops whatever the validator flags and can log it.
 */
namespace Zentato.Publication.Helpers
{
    using Zentato.Security.Providers;
    using Symeza.DataAccess.Enums;
    using Symeza.DataAccess.Services;
    using SelroLin.Components.Helpers;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Serialization;
    using Zentato.Publication.Entities.Configurations;
    using Zentato.Publication.Repositories;
    using Zentato.Publisher.Validator.Controllers;
    using Zentato.Publisher.Validator.Interfaces;
    using Zentato.Publisher.Validator.Services;

    public class ConfigFileHelper
    {
        /// <summary>
        /// Eager static initialisation runs the constructor, including its network request, when
        /// the type is first touched. An error there surfaces as a TypeInitializationException on
        /// that first access.
        /// </summary>
        private static ConfigFileHelper instance = new ConfigFileHelper();

        private PublisherFileConstrains _configFile;
        public PublisherFileConstrains ConfigFile
        {
            get
            {
                return this._configFile;
            }

            set
            {
                this._configFile = value;
            }
        }

        private ConfigFileHelper()
        {
            var web = new WebApiRequester(eMediaType.Xml, AuthHeaderProvider.GetAuthHeader());
            var repo = new PublicationsRepository(web);

            var content = repo.GetConfigContent();

            // An empty or missing server response switches to the embedded defaults instead of
            // failing.
            if (content == null || string.IsNullOrEmpty(content))
            {
                this._configFile = this.OpenConfigFile();
                return;
            }

            StringReader sr = new StringReader(content);
            XmlSerializer xs = new XmlSerializer(typeof(PublisherFileConstrains));

            XmlTextReader xmlTR = new XmlTextReader(sr);
            // Prohibiting DTD processing makes the reader reject documents that contain a DTD.
            xmlTR.DtdProcessing = DtdProcessing.Prohibit;
            // The reader is closed on both the success and the failure path before any error
            // propagates.
            try
            {

                this._configFile = (PublisherFileConstrains)xs.Deserialize(xmlTR);
                xmlTR.Close();
            }
            catch (Exception ex)
            {
                xmlTR.Close();
                throw ex;
            }
        }

        public static ConfigFileHelper GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// The list passed in is modified directly. Matches from all three rule kinds are collected
        /// first and removed only at the end, so no list is changed while a query over it is being
        /// enumerated. A file that matches several rules is listed more than once, and the later
        /// Remove calls simply find nothing.
        /// </summary>
        public void RemoveIncorrectFiles(List<FileInfo> files, string sourceFolder, int componentId, string componentType, string componentNameToSaveLog = null
            , bool saveLogOfInvalidFiles = false)
        {
            List<FileInfo> removedFiles = new List<FileInfo>();

            //Remove as extensões que não deveriam ser publicadas.
            foreach (var ignoredItem in this.ConfigFile.IgnoredItems.Extensions)
            {
                // An extension rule applies unless the component id appears in its
                // semicolon-separated AllowedComponents. For example, "12;40" exempts components
                // 12 and 40, and a null value exempts none.
                List<string> allowedComponents = new List<string>();

                if (ignoredItem.AllowedComponents != null)
                {
                    allowedComponents = ignoredItem.AllowedComponents.Split(';').ToList();
                }

                // The match is a case-insensitive suffix test on the file name, so a rule ".tmp"
                // removes "report.TMP".
                var fileExtensionsInvalid = files.Where(f => !allowedComponents.Contains(componentId.ToString()) 
                    && f.Name.EndsWith(ignoredItem.Name, StringComparison.OrdinalIgnoreCase));

                removedFiles.AddRange(fileExtensionsInvalid);
            }
            
            //Remove os arquivos inválidos.
            foreach (var ignoredItem in this.ConfigFile.IgnoredItems.Files)
            {
                // A file rule with a null ComponentType applies to every component type; otherwise
                // the type must match exactly, including case.
                var fileInvalid = files.Where(f => (ignoredItem.ComponentType == null || ignoredItem.ComponentType.Equals(componentType))
                && f.Name.EndsWith(ignoredItem.Name, StringComparison.OrdinalIgnoreCase));

                removedFiles.AddRange(fileInvalid);
            }

            //Remove os diretórios que não deveriam ser publicados
            foreach (var ignoredItem in this.ConfigFile.IgnoredItems.Directories)
            {
                // The path compared here begins with the source folder's own last segment. A rule
                // is tried as written and again with forward slashes turned into backslashes, so
                // "bin/debug" and "bin\debug" behave the same.
                var dirsInvalids = files.Where(f => (ignoredItem.ComponentType == null || ignoredItem.ComponentType.Equals(componentType)) && 
                    (this.GetRelativePath(sourceFolder, f).StartsWith(ignoredItem.Name, StringComparison.OrdinalIgnoreCase) ||
                     this.GetRelativePath(sourceFolder, f).StartsWith(ignoredItem.Name.Replace("/", "\\"), StringComparison.OrdinalIgnoreCase)));

                removedFiles.AddRange(dirsInvalids);
            }

            removedFiles.ForEach(c => files.Remove(c));

            // The validator only sees the files that survived the configuration rules above.
            this.RemoveInvalidSystemFiles(componentId, files, saveLogOfInvalidFiles, componentNameToSaveLog);//arquivos do validator
            
        }

        public void RemoveInvalidSystemFiles(int componentId, List<FileInfo> files, bool saveLogOfInvalidFiles = false, string componentNameToSaveLog = null)
        {

            // ValidatorService.Instance is shared, and a new Validator wraps it on each call.
            var validatorService = ValidatorService.Instance;
            var validator        = new Validator(validatorService);
            var filesToLogValidatorCompany = validator.GetInvalidSystemFilesFrom(componentId, files);

            // A null or empty validator result leaves the list untouched.
            if (filesToLogValidatorCompany != null && filesToLogValidatorCompany.Any())
            {
                filesToLogValidatorCompany.ForEach(i => files.Remove(i));
            }

            // Logging is opt-in and records the files the validator flagged, under the component
            // name the caller supplied.
            if (saveLogOfInvalidFiles)
            {
                InvalidFilesLogHelper.GetInstance(componentNameToSaveLog).Save(filesToLogValidatorCompany);
            }
        }

        private string GetRelativePath(string sourceFolder, FileInfo file)
        {
            try
            {
                // Combines the source folder's last segment with the file's directory relative to
                // that folder, so a file's own name never takes part in directory matching.
                return PathHelper.CombineUrl(PathHelper.GetLastPath(sourceFolder), PathHelper.GetRelativePath(sourceFolder, Path.GetDirectoryName(file.FullName)));
            }
            catch(PathTooLongException PathTooLongException)
            {
                // The path error is rethrown with the file's full path in the message and the
                // original kept as the inner exception.
                throw new PathTooLongException("Caminho muito extenso: " + file.FullName, PathTooLongException);
            }
        }

        private PublisherFileConstrains OpenConfigFile()
        {
            var settings = new PublisherFileConstrains();

            // The embedded resource supplies the default rules whenever the repository returns no
            // content.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("Zentato.Publication.config.xml"))
            {
                var serializer = new XmlSerializer(typeof(PublisherFileConstrains));
                settings = (PublisherFileConstrains)serializer.Deserialize(stream);
            }

            return settings;
        }
    }
}
