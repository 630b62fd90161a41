namespace Zentato.Entities
{
    /// <summary>
    /// Classe que representa uma parte do log que poderá conter informações adicionais específicas
    /// </summary>
    public class LogData
    {
        /// <summary>
        /// Obtém ou define o identificador do log data
        /// </summary>
        public int LogDataId { get; set; }

        /// <summary>
        /// Obtém ou define o identificador do log
        /// </summary>
        public int LogId { get; set; }

        /// <summary>
        /// Obtém ou define o log
        /// </summary>
        public virtual Log Log { get; set; }

        /// <summary>
        /// Obtém ou define o identificador do tipo do log data
        /// </summary>
        public int LogDataTypeId { get; set; }

        /// <summary>
        /// Obtém ou define o tipo do log data
        /// </summary>
        public virtual LogDataType LogDataType { get; set; }

        /// <summary>
        /// Obtém ou define o valor do log data
        /// </summary>
        public string Value { get; set; }
    }
}
