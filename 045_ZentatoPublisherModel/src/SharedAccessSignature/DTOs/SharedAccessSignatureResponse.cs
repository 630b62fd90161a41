/*
 * Settable shape holding SasToken, ContainerUri and ExpiresIn, with no logic or checks.
 */
namespace Zentato.Publisher.Model.SharedAccessSignature.DTOs
{
    public sealed class SharedAccessSignatureResponse
    {
        public string SasToken { get; set; }

        public string ContainerUri { get; set; }

        public double ExpiresIn { get; set; }
    }
}
