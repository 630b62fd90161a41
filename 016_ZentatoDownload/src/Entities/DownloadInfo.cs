namespace Zentato.Download.Entities
{
    /// <summary>
    /// Entity to store the information about a file that will be downloaded
    /// </summary>
    public struct DownloadInfo
    {
        /// <summary>
        /// Passed as UserState so the completion handler can build its error message.
        /// </summary>
        public string SourceUrl { get; set; }
        public string Destination { get; set; }
    }
}
