namespace Zentato.Publication.Enums
{
    /// <summary>
    /// Represents the current upload step.
    /// </summary>
    public enum eUploadSteps
    {
        /// <summary>
        /// CheckingFiles is 0 and Uploading is 1 by declaration order.
        /// </summary>
        CheckingFiles,
        Uploading
    }
}
