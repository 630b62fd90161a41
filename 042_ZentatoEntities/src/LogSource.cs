namespace Zentato.Entities
{
    /// <summary>
    /// Classe que representa a fonte do log do Zentato
    /// </summary>
    public class LogSource
    {
        /// <summary>
        /// Obtém ou define o identificador da fonte do log
        /// </summary>
        public int LogSourceId { get; set; }

        /// <summary>
        /// Obtém ou define o nome da fonte do log
        /// </summary>
        public string ApplicationName { get; set; }
    }
}
