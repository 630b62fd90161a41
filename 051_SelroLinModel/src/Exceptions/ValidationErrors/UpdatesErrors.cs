/*
 * Error codes for update requests, numbered 0 to 12; here the zero value and default is
 * InvalidUpdateId, while InvalidRequest is 7.
 */
namespace SelroLin.Model.Exceptions.ValidationErrors

{
    public enum UpdatesErrors

    {

        InvalidUpdateId,

        InvalidUpdateDate,

        InvalidComponentId,

        InvalidPublicationVersion,

        InvalidAccountId,

        InvalidLibraryId,

        UpdateNotFound,

        InvalidRequest,

        InvalidSerialNumber,

        DistinctNumbersCount,

        InvalidGrouping,

        InvalidUpdates,

        UnexpectedError

    }

}
