/*
 * Builds the object this codon describes, either from a named class through its add-in or from a
 * script file loaded by a VSA host. Objeto tries the class first and falls back to the script. If
 * the result implements IComArquivoCFG, Objeto hands it the configuration file path resolved
 * against the add-in file's directory. The script object is cached in a field, while a class
 * instance is created again on each read.
 */
using System;
using System.IO;
using SymeZa.VSA;

namespace SymeZa.AddIns.Codons
{
    using System;
    using System.IO;
    using SymeZa.VSA;

    [IDClasseCodonAttribute("objeto")]
    public class ObjetoCodon : CodonAbstrato, ICodonObjeto
    {
        [XMLAtributoStringAttribute("script", "")]
        private string m_script = null;

        [XMLAtributoStringAttribute("classe", "")]
        private string m_classe = null;

        [XMLAtributoStringAttribute("arquivoCFG", "")]
        private string m_arquivocfg = null;

        private object m_objetoScript = null;

        public ObjetoCodon()
        {

        }

        public string Script
        {
            get { return m_script; }
        }

        public string Classe
        {
            get { return m_classe; }
        }

        public string ArquivoCFG
        {
            get { return m_arquivocfg; }
        }

        public object Objeto
        {
            get
            {
                object retorno = CriarObjeto();

                // For example, AddIn.Arquivo "C:\a\x.addin" with ArquivoCFG "x.cfg" gives
                // "C:\a\x.cfg". This runs on every read, so a cached script object processes its
                // file again each time.
                if (retorno != null && retorno is IComArquivoCFG)
                {
                    (retorno as IComArquivoCFG).ProcessarArquivoCFG(Path.Combine(Path.GetDirectoryName(AddIn.Arquivo), ArquivoCFG));
                }

                return retorno;
            }
        }

        protected object CriarObjeto()
        {
            object retorno = CriarObjeto_Classe();

            if (retorno == null)
                retorno = CriarObjeto_Script();

            return retorno;
        }

        private object CriarObjeto_Classe()
        {
            // A null or empty class name returns null, which makes CriarObjeto try the script
            // instead.
            if (Classe != null && !Classe.Equals(""))
            {
                return AddIn.CriarInstancia(Classe);
            }

            return null;
        }

        private object CriarObjeto_Script()
        {

            if (Script == null || Script.Equals(""))
            {
                return null;
            }

            // The host is built only on the first call; later calls return the cached base object.
            if (m_objetoScript == null)
            {
                // Pegar código do codon (código fonte)
                string diretorio = Path.GetDirectoryName(Path.GetFullPath(AddIn.Arquivo));
                string nomeArquivo = Path.Combine(diretorio, Script);

                VSAHostFactory fabricaHost = new VSAHostFactory(VSARuntime.GetRuntime());
                VSAHost host = fabricaHost.FabricarDoArquivo(nomeArquivo);
                m_objetoScript = host.ObterObjetoBase();
            }



            return m_objetoScript;
        }
    }
}
