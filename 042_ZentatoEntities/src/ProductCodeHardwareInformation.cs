namespace Zentato.Entities
{
    /// <summary>
    /// Classe que representa a configuração de um produto do Zentato
    /// </summary>
    public class ProductCodeHardwareInformation
    {
        /// <summary>
        /// Obtém ou define a descrição da classe do sistema operacional
        /// </summary>
        public string ClassName { get; set; }

        /// <summary>
        /// Obtém ou define a informação da classe do sistema operacional
        /// </summary>
        public string ClassInfo { get; set; }

        /// <summary>
        /// Obtém ou define a chave do atributo da informação da parte necessária da máquina
        /// </summary>
        public string PropertyKey { get; set; }

        /// <summary>
        /// Obtém ou define o valor do atributo da informação da parte necessária da máquina
        /// </summary>
        public string PropertyValue { get; set; }
    }
}
