using System;
using System.Xml.Linq;

namespace Zentato.Entities
{
    /// <summary>
    /// Classe que irá representar uma instalação do Zentato em uma máquina
    /// </summary>
    public class HardwareInformation
    {
        /// <summary>
        /// Obtém ou define o identificador da informação de hardware
        /// </summary>
        public Int32 HardwareInformationId { get; set; }

        /// <summary>
        /// Obtém ou define o número de série do computador
        /// </summary>
        public String SerialNumber { get; set; }

        /// <summary>
        /// Obtém ou define o código de produto
        /// </summary>
        public String ProductCode { get; set; }

        /// <summary>
        /// Obtém o identificador único de uma máquina, calculado pela base de dados
        /// </summary>
        public String MachineIdentifier { get; private set; }

        /// <summary>
        /// Obtém ou define o conteúdo armazenado no campo XML da base de dados
        /// </summary>
        public String XmlContent { get; set; }

        /// <summary>
        /// Obtém ou define o conteúdo do campo do tipo XML armazenado na base de dados
        /// </summary>
        public XElement XElementContent
        {
            // Parses XmlContent on every read, so each read returns a new element; edits to it are
            // lost unless assigned back. Null or malformed XmlContent makes the getter throw.
            get { return XElement.Parse(XmlContent); }
            // Assigning stores the serialized text, which is what the database keeps; a null value
            // throws.
            set { XmlContent = value.ToString(); }
        }

        /// <summary>
        /// Obtém ou define o login do usuário
        /// </summary>
        public String Login { get; set; }

        /// <summary>
        /// Obtém ou define a data da inclusão deste registro na instalação
        /// </summary>
        public DateTime? CreationDate { get; set; }
    }
}
