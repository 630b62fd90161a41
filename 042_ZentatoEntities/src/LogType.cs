namespace Zentato.Entities
{
    /// <summary>
    /// Classe que representa o tipo do log do Zentato
    /// </summary>
    public class LogType
    {
        /// <summary>
        /// Obtém ou define o identificador do tipo de log
        /// </summary>
        public int LogTypeId { get; set; }

        /// <summary>
        /// Obtém ou define a descrição do tipo do log
        /// </summary>
        public string Description { get; set; }
    }
}
