/*
 * Failure reasons for component, publication-package and compatibility requests, numbered
 * implicitly from InvalidRequest at 0 to InvalidComponentVersion at 24. A stored number maps back
 * to the same name only while the declaration order stays unchanged.
 */
namespace Zentato.Publisher.Model.Exceptions
{
    public enum ComponentsErrors
    {
        InvalidRequest,

        InvalidSerialNumber,

        ComponentNotFound,

        PublicationNotFound,

        ComponentsNotFound,

        InvalidComponentId,

        InvalidProductId,

        NoComponentForThisProductId,

        NoPublicationsForThisComponentIds,

        ProgramPublicationIdIsInvalid,

        /// <summary>
        /// This has the same name as ComponentTypeErrors.ComponentTypeNotFound, but its value is 10
        /// here and 2 there, so casting between the two enums gives a different name.
        /// </summary>
        ComponentTypeNotFound,

        InvalidComponentTypeId,

        NoProductRelatedComponentsForThisComponentIds,

        ComponentsUpdatesNotFound,

        InvalidPublicationsPackages,

        NoProgramPublicationPackageItemFound,

        NoSystemPublicationPackageItemFound,

        NoCatalogPublicationPackageItemFound,

        LocalProgramVersionNotFound,

        InvalidPublicationId,

        InvalidCompatibilityVersion,

        InvalidCompatibleComponents,

        InvalidCompatibleComponentId,

        InvalidComponentTypeIds,

        InvalidComponentVersion
    }
}
