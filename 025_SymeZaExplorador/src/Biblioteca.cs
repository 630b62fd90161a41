/*
 * Describes one library: its id, name, whether it is the default, whether its tabs are merged, its
 * file and folder paths, and its root GrupoExp. The constructor and every setter are internal, so
 * only code in the same assembly can create or fill it.
 */
namespace SymeZa.Explorador
{
    public class Biblioteca
    {
        private string _id;
        public string Id {
            get { return _id; }
            internal set { _id = value; }
        }

        private string _nome;
        public string Nome {
            get { return _nome; }
            internal set { _nome = value; }
        }

        private bool _padrao;
        public bool Padrao {
            get { return _padrao; }
            internal set { _padrao = value; }
        }

        private bool _mergeTabs;
        public bool MergeTabs {
            get { return _mergeTabs; }
            internal set { _mergeTabs = value; }
        }

        private string _caminhoArquivo;
        public string CaminhoArquivo {
            get { return _caminhoArquivo; }
            internal set { _caminhoArquivo = value; }
        }

        private string _caminhoPasta;
        public string CaminhoPasta {
            get { return _caminhoPasta; }
            internal set { _caminhoPasta = value; }
        }

        /// <summary>
        /// The top GrupoExp of this library's item tree.
        /// </summary>
        private GrupoExp _raiz;
        public GrupoExp Raiz {
            get { return _raiz; }
            internal set { _raiz = value; }
        }

        internal Biblioteca() {           
        }
    }
}
