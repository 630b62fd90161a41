using System;
using System.IO;

namespace SymeZa.Explorador
{
    [Serializable]
    public class EntradaIndexador
    {
        /// <summary>
        /// Cached full path, built on first read of Arquivo and cleared whenever Pasta or
        /// NomeArquivo changes.
        /// </summary>
        private string m_arquivo;
        private string m_caminhoModelo;
        private string m_id;
        /// <summary>
        /// Not serialized, so after deserialization the path falls back to the system folder until
        /// this is set again.
        /// </summary>
        [NonSerialized]
        private string m_idBiblioteca;
        private string m_idParent;
        private string m_nomeArquivo;
        private int m_order;
        private string m_pasta;
        private eTipoEntrada m_tipo = eTipoEntrada.Entidade;

        // --------- Properties ------------

        public string Arquivo
        {
            // A null result is not cached, so the path is recomputed on each read until a root can
            // be found.
            get
            {
                if (m_arquivo == null)
                {
                    m_arquivo = ObterCaminhoArquivo();
                }

                return m_arquivo;
            }
        }

        public string CaminhoModelo
        {
            get { return m_caminhoModelo; }
            set { m_caminhoModelo = value; }
        }

        public bool EhGrupo
        {
            get { return (m_tipo != eTipoEntrada.Entidade); }
        }

        public string ID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string IDBiblioteca
        {
            get { return m_idBiblioteca; }
            set { m_idBiblioteca = value; }
        }

        public string IDParent
        {
            get { return m_idParent; }
            set { m_idParent = value; }
        }

        public string NomeArquivo
        {
            get { return m_nomeArquivo; }
            set
            {
                m_nomeArquivo = value;
                m_arquivo = null;
            }
        }

        public int Order
        {
            get { return m_order; }
            set { m_order = value; }
        }

        public string Pasta
        {
            get { return m_pasta; }
            set
            {
                m_pasta = value;
                m_arquivo = null;
            }
        }

        public eTipoEntrada Tipo
        {
            get { return m_tipo; }

            set
            {
                m_tipo = value;
            }
        }

        // -------- Public methods ------------

        /// <summary>
        /// Cria uma nova entrada de indexador sem nenhuma propriedade definida.
        /// </summary>
        public EntradaIndexador(){}
        // --------- Private/Protected methods -------

        /// <summary>
        /// Monta a descrição do caminho deste arquivo em função do identificador da biblioteca e
        /// da pasta de entidades desta.
        /// </summary>
        private string ObterCaminhoArquivo()
        {
            string raizCaminho;

            // With no library id the root is the system folder; otherwise it is the folder of the
            // named library, or null if that library is not known.
            if (string.IsNullOrEmpty(IDBiblioteca))
            {
                raizCaminho = VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaSistema") as string;
            }
            else
            {
                Biblioteca biblioteca = ExploradorCtrl.GetExploradorCtrl().Bibliotecas[IDBiblioteca];
                raizCaminho = biblioteca == null ? null : biblioteca.CaminhoPasta;
            }

            // No root means no path; callers such as Entradas.Add then skip indexing by file.
            if (string.IsNullOrEmpty(raizCaminho))
            {
                return null;
            }

            // Only a relative folder is joined. A rooted Pasta (the hidden libraries entry's own
            // folder) is not, so its file is taken from the current library root.
            if (!Path.IsPathRooted(m_pasta))
            {
                raizCaminho = Path.Combine(raizCaminho, m_pasta);
            }

            // For example, root C:\Lib, Pasta Ents and NomeArquivo a.xml give C:\Lib\Ents\a.xml.
            return Path.Combine(raizCaminho, m_nomeArquivo);
        }
    }
}
