namespace Zentato.Download.eNums
{
    /// <summary>
    /// Enumerator to decide the steps of a files download
    /// </summary>
    public enum eDownloadSteps
    {
        /// <summary>
        /// Stored in DownloadProgressInfo.Action; the member order fixes the values 0, 1 and 2.
        /// </summary>
        Downloading,
        Comparing,
        Reutilization
    }
}
