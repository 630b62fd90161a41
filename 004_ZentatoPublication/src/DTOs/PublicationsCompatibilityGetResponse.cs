namespace Zentato.Publication.DTOs
{
    /// <summary>
    /// DTO que representa uma versão de compatibilidade de um pacote.
    /// </summary>
    public sealed class PublicationsCompatibilityGetResponse
    {
        /// <summary>
        /// Obtém ou define o ID do componente.
        /// </summary>
        public int? CompatibleComponentId { get; set; }
        /// <summary>
        /// Obtém ou define o ID do componente do Assistente.
        /// </summary>
        public int? CompatibleComponentTypeId { get; set; }
        /// <summary>
        /// Obtém ou define a versão de compatibilidade com a versão do componente Assistente Zentato.
        /// </summary>
        public string CompatibilityVersion { get; set; }
    }
}
