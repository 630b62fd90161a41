/*
 * Mutable status holder whose defaults describe success: calling the constructor with no arguments
 * gives Success true, StatusCode 200 from HttpStatusCode.OK and a null message.
 */
namespace Zentato.Publisher.Model.Results.Entities
{
    public sealed class OperationResult
    {
        public bool Success { get; set; }

        public int StatusCode { get; set; }

        public string StatusMessage { get; set; }

        public OperationResult(bool success = true, int statusCode = (int)System.Net.HttpStatusCode.OK, string statusMessage = null)
        {
            Success = success;
            StatusCode = statusCode;
            StatusMessage = statusMessage;
        }
    }
}
