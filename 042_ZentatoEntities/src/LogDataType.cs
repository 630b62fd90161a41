namespace Zentato.Entities
{
    /// <summary>
    /// Classe que representa o tipo e uma informação adicional do log
    /// </summary>
    public class LogDataType
    {
        /// <summary>
        /// Obtém ou define o identificador do tipo de informação adicional sobre do log
        /// </summary>
        public int LogDataTypeId { get; set; }

        /// <summary>
        /// Obtém ou define a descrição do tipo de informação adicional sobre do log
        /// </summary>
        public string Description { get; set; }
    }
}
