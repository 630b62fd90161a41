namespace Zentato.Publication.Enums
{
    /// <summary>
    /// Represents the steps to download a publication.
    /// </summary>
    public enum eDownloadSteps
    {
        /// <summary>
        /// Members take implicit values from 0, so inserting a step shifts later values.
        /// </summary>
        Downloading,
        Comparing,
        Reutilization,
        // The names that 053's update view model uses for the same steps.
        CheckExistingFiles = Comparing,
        Download = Downloading,
        Reusing = Reutilization,
    }
}
