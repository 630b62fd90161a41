/*
 * Response data for a shared access signature: token, container URI and lifetime value, all
 * settable.
 */
namespace SelroLin.Model.SharedAccessSignature.DTOs
{
    public sealed class SharedAccessSignatureResponse
    {
        public string SasToken { get; set; }
        public string ContainerUri { get; set; }
        public double ExpiresIn { get; set; }

        public SharedAccessSignatureResponse() { }
    }
}
