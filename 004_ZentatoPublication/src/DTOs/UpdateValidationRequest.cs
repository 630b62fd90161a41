namespace Zentato.Publication.DTOs
{
    /// <summary>
    /// Represents the parameters to create an update validation request.
    /// </summary>
    public sealed class UpdateValidationRequest
    {
        /// <summary>
        /// Gets the current user PCS.
        /// </summary>
        public string SerialNumber { get; }

        /// <summary>
        /// Initializes this class.
        /// </summary>
        /// <param name="serialNumber">The PCS of the current user</param>
        public UpdateValidationRequest(string serialNumber)
        {
            // Stored as given; null or empty values are not rejected here.
            SerialNumber = serialNumber;
        }
    }
}
