/*
 * Error codes for publication package item requests, numbered 0 to 14 in declaration order, so
 * inserting a member shifts the numbers of every member after it; InvalidRequest is 0.
 */
namespace SelroLin.Model.Exceptions.ValidationErrors

{
    public enum PublicationPackageItemsErrors

    {

        InvalidRequest,

        ComponentNotFound,

        PublicationCriteriasNotFound,

        InvalidProgramPublicationIds,

        InvalidProgramPublicationPackages,

        InvalidNotProgramPublicationIds,

        InvalidNotProgramPublicationPackageItems,

        InvalidComponentProductId,

        PublicationPackageItemsNotFound,

        MissingSerialNumber,

        MissingLicenseProduct,

        MissingLicense,

        MissingLicenseProductLinkedToLibrary,

        MissingAccount,

        MissingComponentType

    }

}
