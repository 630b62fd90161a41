/*
 * Holds one record read from configuration: a from identifier and description, a to identifier and
 * description, and a reason. Every field starts as an empty string, so a property reads as null
 * only after a caller assigns null to it.
 */
namespace SymeZa.Explorador.FromTo
{
    public class FromTo
    {
        #region [ Atributos ]

        string m_fromId = "";
        string m_fromDescription = "";
        string m_toId = "";
        string m_toDescription = "";
        string m_reason = "";

        #endregion [ Atributos ]


        #region [ Propriedades ]

        public string FromId
        {
            get { return m_fromId; }
            set { m_fromId = value; }
        }

        public string FromDescription
        {
            get { return m_fromDescription; }
            set { m_fromDescription = value; }
        }

        public string ToId
        {
            get { return m_toId; }
            set { m_toId = value; }
        }

        public string ToDescription
        {
            get { return m_toDescription; }
            set { m_toDescription = value; }
        }

        public string Reason
        {
            get { return m_reason; }
            set { m_reason = value; }
        }

        #endregion [ Propriedades ]
    }
}
