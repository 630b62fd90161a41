/*
 * Error codes for server requests, numbered 0 to 11 in order; InvalidRequest is 0 and Undefined,
 * the last member, is 11.
 */
namespace SelroLin.Model.Exceptions.ValidationErrors

{
    public enum ServerErrors

    {

        InvalidRequest,

        ServerNotFound,

        ServersNotFound,

        InvalidServerId,

        InvalidServerName,

        InvalidServerUri,

        InvalidServerStorageFiles,

        InvalidServerStorageList,

        InvalidServerStorageContentList,

        InvalidServerPriorityId,

        InvalidPublicationId,

        Undefined

    }

}
