/*
 * Decides whether an update raises the product's revision number and, if so, runs a deactivation
 * step with logging. Check reads two version files: the one in the extracted update under the temp
 * path and the installed one beside the updater's parent folder. HasUpdateRevision compares their
 * Revision values, and Execute acts only when that comparison is true. Check must run before
 * Execute; both versions start as null, so otherwise Execute returns without doing anything.
 */
using SelroLin.Components;
using SelroLin.Components;
using SelroLin.Components.Enums;
using SelroLin.Infrastructure.Security;
using SelroLin.Models;
using SelroLin.Resources;
using System;
using System.IO;
using System.Xml.Linq;

namespace SelroLin.Infrastructure.App
{
    public class UpdateRevision
    {
        private String _tempPath;

        private ZentatoVersion _tempZentatoVersion;

        private ZentatoVersion _zentatoVersion;

        public Boolean HasUpdateRevision
        {
            get
            {
                if (_tempZentatoVersion == null) return false;
                if (_zentatoVersion == null) return false;

                // Only a strictly higher revision counts. An update revision of 37 over an
                // installed 36 gives true; equal revisions give false, and a missing file on
                // either side also gives false.
                return _tempZentatoVersion.Revision > _zentatoVersion.Revision;
            }
        }

        public UpdateRevision(String tempPath)
        {
            if (String.IsNullOrEmpty(tempPath))
            {
                // Empty strings are rejected as well as null.
                throw new ArgumentNullException("tempPath", "The value cannot be null");
            }

            _tempPath = tempPath;
        }

        public void Check()
        {
            String tempZentatoVersionFilePath = Path.Combine(_tempPath, "Program\\bin\\zentato.version");
            _tempZentatoVersion = GetZentatoVersion(tempZentatoVersionFilePath);

            DirectoryInfo currentDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The installed version file is read from the parent of the updater's own folder, not
            // from InstalledProductPath. For example, a base folder X\Updater gives
            // X\zentato.version.
            String applicationVersionFilePath = Path.Combine(currentDirectory.Parent.FullName, "zentato.version");
            _zentatoVersion = GetZentatoVersion(applicationVersionFilePath);
        }

        public void Execute()
        {
            if (!HasUpdateRevision) { return; }

            try
            {
                // Start, finish and failure are each written to the shared local log. An exception
                // from the deactivation call is logged with its full text and marked unsuccessful
                // instead of propagating.
                UpdateLogLocal.GetInstance().Register(eUpdateActions.StartUpdateRevision, UpdateResources.StartUpdateRevision, true, DateTime.Now.ToLongTimeString());
                Deactivation.DeactivateZentatoOnServer(AppInfo.GetInstance().UpdateConfig.SerialNumber);
                UpdateLogLocal.GetInstance().Register(eUpdateActions.FinishUpdateRevision, UpdateResources.FinishUpdateRevision, true, DateTime.Now.ToLongTimeString());
            }
            catch (Exception ex)
            {
                UpdateLogLocal.GetInstance().Register(eUpdateActions.UpdateRevision, ex.ToString(), false, DateTime.Now.ToLongTimeString());
            }
        }

        /// <summary>
        /// Returns null when the file is absent, which HasUpdateRevision treats as no revision
        /// change. A missing ReleaseInfo element, or a missing or non-integer Version, Revision or
        /// Build attribute, throws out of Check. Commit is optional and is set only when present.
        /// </summary>
        private ZentatoVersion GetZentatoVersion(String zentatoVersionFilePath)
        {
            if (String.IsNullOrEmpty(zentatoVersionFilePath))
            {
                return null;
            }

            if (!File.Exists(zentatoVersionFilePath))
            {
                return null;
            }

            var node = XElement.Load(zentatoVersionFilePath).Element("ReleaseInfo");

            ZentatoVersion zentatoVersion = new ZentatoVersion();
            zentatoVersion.Version = Int32.Parse(node.Attribute("Version").Value);
            zentatoVersion.Revision = Int32.Parse(node.Attribute("Revision").Value);
            zentatoVersion.Build = Int32.Parse(node.Attribute("Build").Value);

            if (node.Attribute("Commit") != null)
            {
                zentatoVersion.Commit = Int32.Parse(node.Attribute("Commit").Value);
            }

            return zentatoVersion;
        }
    }
}
