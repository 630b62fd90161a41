namespace Zentato.Publication.DTOs
{
    /// <summary>
    /// DTO que representa os dados da requisição de validação de licença de uso do Downloader.
    /// </summary>
    public sealed class DownloaderValidationRequest
    {
        /// <summary>
        /// Obtém o ID da conta de desenvolvimento da Zentato.
        /// </summary>
        public string AccountId { get; }
        /// <summary>
        /// Obtém o ID do produto de desenvolvimento da Zentato.
        /// </summary>
        public string ProductId { get; }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="accountId">
        /// Valor do ID da conta de desenvolvimento da Zentato.
        /// </param>
        /// <param name="productId">
        /// Valor do ID do produto de desenvolvimento da Zentato.
        /// </param>
        public DownloaderValidationRequest(string accountId, string productId)
        {
            // Both IDs are stored as given; this type does no validation.
            this.AccountId = accountId;
            this.ProductId = productId;
        }
    }
}
