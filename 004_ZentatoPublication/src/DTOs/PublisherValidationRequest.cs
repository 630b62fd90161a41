namespace Zentato.Publication.DTOs
{
    /// <summary>
    /// DTO que representa os dados da requisição de validação de licença de uso do
    /// Publisher.
    /// </summary>
    public sealed class PublisherValidationRequest
    {
        /// <summary>
        /// Obtém o número de série do dispositivo em execução.
        /// </summary>
        public string SerialNumber { get; }
        /// <summary>
        /// Obtém o ID do componente da Zentato.
        /// </summary>
        public string ComponentId { get; }
        /// <summary>
        /// Obtém o ID do produto de desenvolvimento da Zentato.
        /// </summary>
        public string ProductId { get; }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="serialNumber">
        /// Valor do número de série do dispositivo em execução.
        /// </param>
        /// <param name="componentId">
        /// Valor do ID do componente da Zentato.
        /// </param>
        /// <param name="productId">
        /// Valor do ID do produto de desenvolvimento da Zentato.
        /// </param>
        public PublisherValidationRequest(string serialNumber, string componentId, string productId)
        {
            // Values are stored as given, with no checks.
            this.SerialNumber = serialNumber;
            this.ComponentId = componentId;
            this.ProductId = productId;
        }
    }
}
