/*
 * Mutable settings for one publication run. The constructor sets only SourceIsCatalog, and every
 * property has a private setter, so callers fill the rest through the matching Set methods. Most
 * setters just assign their argument. SetComponentType forwards the type to the current Component.
 * SetCatalogProperties replaces PublicationIni with a new instance built from a parsed product id
 * and a library id.
 */
using Zentato.Publisher.Model.Components.Entities;
using Zentato.Publisher.Model.Products.Entities;
using System;

namespace Zentato.Publisher.Model.Commom.Entities
{
    public class PublisherConfig
    {
        #region Properties

        public bool SourceIsCatalog { get; private set; }

        public PublicationIni PublicationIni { get; private set; }

        public string IntegrationFilePath { get; private set; }

        public string SaveCopyFolder { get; private set; }

        public bool UploadOnly { get; private set; }

        public bool ContinuePublication { get; private set; }

        public string SourceFolder { get; private set; }

        public Component Component { get; private set; }

        public LicenseProduct LicenseProduct { get; private set; }

        public string ZentatoVersion { get; private set; }

        public string ComponentVersion { get; private set; }

        #endregion

        /// <summary>
        /// Reference properties such as Component and PublicationIni stay null here until their
        /// setters run.
        /// </summary>
        public PublisherConfig()
        {
            SourceIsCatalog = false;
        }

        #region Setters

        public void SetSourceIsCatalog(bool sourceIsCatalog)
        {
            SourceIsCatalog = sourceIsCatalog;
        }

        public void SetIntegrationFilePath(string integrationFilePath)
        {
            IntegrationFilePath = integrationFilePath;
        }

        public void SetSaveCopyFolder(string saveCopyFolder)
        {
            SaveCopyFolder = saveCopyFolder;
        }

        public void SetUploadOnly(bool uploadOnly)
        {
            UploadOnly = uploadOnly;
        }

        public void SetContinuePublication(bool continuePublication)
        {
            ContinuePublication = continuePublication;
        }

        public void SetPublicationIni(PublicationIni publicationIni)
        {
            PublicationIni = publicationIni;
        }

        public void SetSourceFolder(string sourceFolder)
        {
            SourceFolder = sourceFolder;
        }

        public void SetLicenseProduct(LicenseProduct licenseProduct)
        {
            LicenseProduct = licenseProduct;
        }

        public void SetComponent(Component component)
        {
            Component = component;
        }

        public void SetZentatoVersion(string zentatoVersion)
        {
            ZentatoVersion = zentatoVersion;
        }

        public void SetComponentVersion(string componentVersion)
        {
            ComponentVersion = componentVersion;
        }


        /// <summary>
        /// SetComponent must run first: Component is null after construction, so calling this
        /// earlier throws NullReferenceException.
        /// </summary>
        public void SetComponentType(ComponentType componentType)
        {
            Component.SetComponentType(componentType);
        }

        public void SetCatalogProperties(string productId, string libraryId)
        {
            // Any PublicationIni assigned earlier through SetPublicationIni is discarded here, so
            // whichever of the two methods runs last decides the value.
            PublicationIni = new PublicationIni();

            // Convert.ToInt32 parses with the current culture: "42" gives 42 and null gives 0,
            // while non-numeric text throws FormatException and too large a number throws
            // OverflowException.
            PublicationIni.ProductId = Convert.ToInt32(productId);
            PublicationIni.LibraryId = libraryId;
        }

        #endregion
    }
}
