namespace Zentato.AuthorizationClient.AccessControl.Entities
{
    /// <summary>
    /// Online access reports only Consumed or Denied from claim retrieval; offline access throws
    /// instead of returning a status.
    /// </summary>
    public enum eAccessStatus
    {
        /// <summary>
        /// Access has no status. Not acceptable value.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Access was authorized by the Zentato Licences Server.
        /// </summary>
        Consumed = 1,

        /// <summary>
        /// Access was released by the Zentato Licences Server.
        /// </summary>
        Released = 2,

        /// <summary>
        /// User is not registered in the Zentato Licences Server. App usage is denied.
        /// </summary>
        RequiresAccount = 3,

        /// <summary>
        /// App usage is restricted by the Zentato Licences Server.
        /// </summary>
        Denied = 4,

        /// <summary>
        /// The app authorization was canceled by the user.
        /// </summary>
        Canceled = 5,

        /// <summary>
        /// No valid local cache found and no Internet connection available.
        /// </summary>
        Offline = 6
    }
}
