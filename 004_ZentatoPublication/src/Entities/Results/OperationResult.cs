namespace Zentato.Publication.Entities.Results
{
    /// <summary>
    /// Classe que encapsula dados sobre o resultado de uma operação, como se ela foi bem sucedida ou não
    /// e a mensagem de erro associada à essa operação.
    /// </summary>
    public sealed class OperationResult
    {
        /// <summary>
        /// Obtém um valor indicando se a operação foi bem sucedida ou não.
        /// </summary>
        public bool Success { get; set; }
        /// <summary>
        /// Obtém um valor indicando o código de erro HTTP associado ao resultado dessa operação.
        /// </summary>
        public int StatusCode { get; set; }
        /// <summary>
        /// Obtém uma mensagem de erro associada ao resultado dessa operação.
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="success">
        /// Valor indicando se a operação foi bem sucedida.
        /// </param>
        /// <param name="statusCode">
        /// Valor indicando o código de erro HTTP associado ao resultado dessa operação.
        /// </param>
        /// <param name="statusMessage">
        /// Mensagem de erro associada ao resultado dessa operação.
        /// </param>
        public OperationResult(bool success = true, int statusCode = (int)System.Net.HttpStatusCode.OK, string statusMessage = null)
        {
            // Defaults to success with HTTP 200 and no message, so new OperationResult() means the
            // operation succeeded.
            this.Success = success;
            this.StatusCode = statusCode;
            this.StatusMessage = statusMessage;
        }
    }
}
