using Zentato.Entities.Enums;
using System;
using System.Collections.Generic;

namespace Zentato.Publication.DTOs
{
    /// <summary>
    /// DTO que representa os dados de um pacote de publicação.
    /// </summary>
    public sealed class PublicationPackageItemGetResponse
    {
        /// <summary>
        /// Obtém ou define o ID da publicação.
        /// </summary>
        public int PublicationId { get; set; }
        /// <summary>
        /// Obtém ou define o ID do componente.
        /// </summary>
        public int ComponentId { get; set; }
        /// <summary>
        /// Obtém ou define o nome do componente.
        /// </summary>
        public string ComponentName { get; set; }
        /// <summary>
        /// Obtém ou define o ID do produto associado ao componente.
        /// </summary>
        public int ComponentProductId { get; set; }
        /// <summary>
        /// Obtém ou define o tipo do componente.
        /// </summary>
        public eComponentType ComponentType { get; set; }
        /// <summary>
        /// Obtém ou define um valor indicando se o componente será exibido no aplicativo Downloader.
        /// </summary>
        public bool IsVisibleOnUI { get; set; }
        /// <summary>
        /// Obtém ou define a URL de acesso raiz aos dados do pacote publicados.
        /// </summary>
        public string BaseUrl { get; set; }
        /// <summary>
        /// Obtém ou define a URL relativa ao acesso ao conteúdo do pacote.
        /// </summary>
        public string RelativeUrl { get; set; }
        /// <summary>
        /// Obtém ou define a descrição do pacote.
        /// </summary>
        public string PublicationDescription { get; set; }
        /// <summary>
        /// Obtém ou define a versão do pacote.
        /// </summary>
        public string PublicationVersion { get; set; }
        /// <summary>
        /// Obtém ou define o tamanho do pacote em bytes.
        /// </summary>
        public string Length { get; set; }
        /// <summary>
        /// Obtém ou define uma descrição amigável do tamanho do pacote.
        /// </summary>
        public string LengthDescription { get; set; }
        /// <summary>
        /// Obtém ou define a data e hora de publicação do pacote.
        /// </summary>
        public DateTime PublicationDate { get; set; }
        /// <summary>
        /// Obtém ou define uma lista de compatibilidades específicas com as versões do
        /// Assistente Zentato. Nada indica qualquer compatibilidade especial e, portanto,
        /// também compatível com toda a versão do Assistente.
        /// </summary>
        public List<PublicationsCompatibilityGetResponse> Compatibilities { get; set; }
    }
}
