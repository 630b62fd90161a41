using System;
using System.Collections.Generic;
using Zentato.Entities.Enums;

namespace Zentato.Entities
{
    /// <summary>
    /// Classe que representa um log do Zentato
    /// </summary>
    public class Log
    {
        /// <summary>
        /// Obtém ou define o identificador do log
        /// </summary>
        public Int32 LogId { get; set; }

        /// <summary>
        /// Obtém ou define a mensagem do log
        /// </summary>
        public String Message { get; set; }

        /// <summary>
        /// Obtém ou define a data do log
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Obtém ou define o identificador da fonte do log
        /// </summary>
        public Int32 LogSourceId { get; set; }

        /// <summary>
        /// Obtém ou define a fonte do log
        /// </summary>
        public virtual LogSource LogSource { get; set; }

        /// <summary>
        /// Obtém a fonte do log através do tipo enumerado
        /// </summary>
        public eLogSource eLogSource
        {
            get
            {
                try
                {
                    // An id with no named member still converts to the enum value with that
                    // number, so callers may get a value outside the listed members.
                    return (eLogSource)Enum.ToObject(typeof(eLogSource), this.LogSourceId);
                }
                catch
                {
                    // Any conversion failure is reported as Downloader rather than thrown.
                    return eLogSource.Downloader;
                }
            }
        }

        /// <summary>
        /// Obtém ou define o identificador do tipo de log
        /// </summary>
        public Int32 LogTypeId { get; set; }

        /// <summary>
        /// Obtém ou define o tipo do log
        /// </summary>
        public virtual LogType LogType { get; set; }

        /// <summary>
        /// Obtém o tipo do log através do tipo enumerado
        /// </summary>
        public eLogType eLogType
        {
            get
            {
                try
                {
                    // An id with no named member yields an unnamed enum value; ids 1 and 2 map to
                    // Information and Error.
                    return (eLogType)Enum.ToObject(typeof(eLogType), this.LogTypeId);
                }
                catch
                {
                    // Any conversion failure is reported as Information rather than thrown.
                    return eLogType.Information;
                }
            }
        }

        /// <summary>
        /// Obtém ou define os dados adicionais do log
        /// </summary>
        public virtual List<LogData> LogDatas { get; set; }
    }
}
