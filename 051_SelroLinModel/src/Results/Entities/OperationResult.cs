/*
 * Outcome of an operation. Calling the constructor with no arguments gives success, status 200 and
 * a null message, and every field stays settable.
 */
namespace SelroLin.Model.Results.Entities
{
    public sealed class OperationResult
    {
        public bool Success { get; set; }
        public int StatusCode { get; set; }
        public string StatusMessage { get; set; }

        public OperationResult(bool success = true, int statusCode = 200, string statusMessage = null)
        {
            Success = success;
            StatusCode = statusCode;
            StatusMessage = statusMessage;
        }
    }
}
