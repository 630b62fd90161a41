/*
 * Groups base addresses of remote services and storage as constants; being const, they are
 * compiled into every assembly that reads them.
 */
namespace SelroLin.Data.Abstractions.Defaults
{
    public sealed class SelroLinInternalDefault
    {
        public const string ZentatoApiServiceUri = "https://api.example";

        public const string UpdateFunctionServiceUri = "https://api.example";

        public const string ActivationApiServiceUri = "https://svc.example/services/ActivationService";

        public const string StorageUri = "https://storage.example";
    }
}
