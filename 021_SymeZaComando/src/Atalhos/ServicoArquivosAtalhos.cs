/*
 * Works out where shortcut files live and loads or saves them as layered ComandoAtalhoColecao
 * sets. The program and local folders come from objects registered in the VSA runtime under
 * "pastaPrograma" and "pastaLocal", and each path property returns null when its folder is not
 * registered. Loading starts from the all-languages file, then inserts language files and the
 * local file at index 0 with merging on, so the more specific layer comes first and wins lookups.
 * Saving turns a collection into a "shortCuts" XML node and writes it to one of the same files.
 */
using SymeZa.Globalizacao;
using System.IO;
using SymeZa.XML;
using SymeZa.Comando;

namespace SymeZa.Comando.Atalhos
{
    public class ServicoArquivosAtalhos
    {
        #region Constantes
        private const string PASTA_ATALHOS = "Shortcuts";
        private const string EXTENSAO_ATALHOS = ".shortcuts";
        private const string ARQUIVO_ATALHOS = "shortcuts.shortcuts";
        private const string ARQUIVO_ATALHOS_TODOS_IDIOMAS = "general.shortcuts";

        /// <summary>
        /// Names under which the VSA runtime holds the program and local folder strings.
        /// </summary>
        private const string VSA_PASTA_PROGRAMA = "pastaPrograma";
        private const string VSA_PASTA_LOCAL = "pastaLocal";
        #endregion

        #region Construtores
        public ServicoArquivosAtalhos()
        {
        }
        #endregion

        #region Propriedades privadas
        private string PastaPrograma
        {
            get { return (string)SymeZa.VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto(VSA_PASTA_PROGRAMA); }
        }

        private string PastaLocal
        {
            get { return (string)SymeZa.VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto(VSA_PASTA_LOCAL); }
        }

        private string PastaAtalhosPrograma
        {
            get
            {
                string pastaPrograma = this.PastaPrograma;
                if (pastaPrograma == null) return null;
                return Path.Combine(pastaPrograma, PASTA_ATALHOS);
            }
        }

        private string PastaAtalhosLocal
        {
            get
            {
                string PastaLocal = this.PastaLocal;
                if (PastaLocal == null) return null;
                return Path.Combine(PastaLocal, PASTA_ATALHOS);
            }
        }

        /// <summary>
        /// Per-user file: local folder/Shortcuts/shortcuts.shortcuts, the same file name the
        /// language files are derived from in the program folder.
        /// </summary>
        private string ArquivoLocal
        {
            get
            {
                string pastaAtalhosLocal = PastaAtalhosLocal;
                if (pastaAtalhosLocal == null) return null;
                return Path.Combine(pastaAtalhosLocal, ARQUIVO_ATALHOS);
            }
        }

        private string ArquivoTodosIdiomas
        {
            get
            {
                string pastaAtalhosPrograma = this.PastaAtalhosPrograma;
                if (pastaAtalhosPrograma == null) return null;
                return Path.Combine(pastaAtalhosPrograma, ARQUIVO_ATALHOS_TODOS_IDIOMAS);
            }
        }
        #endregion

        #region Métodos públicos
        /// <summary>
        /// Layers three sets: all-languages, then the language set at the front, then the local
        /// file at the front, so the local file is checked first for a key combination. Only the
        /// local layer is loaded with editable keys.
        /// </summary>
        public ComandoAtalhoColecao CarregarAtalhosLocais(Idioma idioma)
        {
            ComandoAtalhoColecaoFactory fabrica = new ComandoAtalhoColecaoFactory();
            
            // Carregando todos os idiomas
            ComandoAtalhoColecao OutrosIdiomasAtalhos = CarregarAtalhosTodosIdiomas(false);

            // Adicionando o idioma
            OutrosIdiomasAtalhos.Insert(0, InternalCarregarAtalhosIdioma(idioma, false), true);

            // Carregando o local
            OutrosIdiomasAtalhos.Insert(0, fabrica.Fabricar(this.ArquivoLocal, true), true);
            return OutrosIdiomasAtalhos;
        }

        /// <summary>
        /// Carrega os atalhos de todos os idiomas
        /// </summary>
        /// <returns>Atalhos de todos os idiomas</returns>
        public ComandoAtalhoColecao CarregarAtalhosTodosIdiomas(bool teclasEditaveis)
        {
            ComandoAtalhoColecaoFactory fabrica = new ComandoAtalhoColecaoFactory();
            // Reads program folder/Shortcuts/general.shortcuts; teclasEditaveis is passed straight
            // to the factory.
            return fabrica.Fabricar(this.ArquivoTodosIdiomas, teclasEditaveis);
        }

        /// <summary>
        /// Carrega os atalhos do idioma solicitado
        /// </summary>
        /// <returns>Atalhos do idioma solicitado e de todos os idiomas</returns>
        public ComandoAtalhoColecao CarregarAtalhosIdioma(Idioma idioma)
        {
            // A null idioma means the all-languages set itself is being edited, so that file is
            // loaded with editable keys and no language layer is added. Otherwise only the
            // language layer is editable.
            ComandoAtalhoColecao outrosIdiomasAtalhos = CarregarAtalhosTodosIdiomas(idioma == null);
            //Carregando o idioma
            if (idioma != null)
            {
                outrosIdiomasAtalhos.Insert(0, InternalCarregarAtalhosIdioma(idioma, true), true);
            }
            return outrosIdiomasAtalhos;
        }

        public void SalvarAtalhosTodosIdiomas(ComandoAtalhoColecao comandosAtalho)
        {
            this.SalvarAtalhos(comandosAtalho, ArquivoTodosIdiomas);
        }

        /// <summary>
        /// A null idioma sends the save to the all-languages file, matching how
        /// CarregarAtalhosIdioma treats null.
        /// </summary>
        public void SalvarAtalhosIdioma(ComandoAtalhoColecao comandosAtalho, Idioma idioma)
        {
            if (idioma == null)
            {
                SalvarAtalhosTodosIdiomas(comandosAtalho);
                return;
            }
            this.SalvarAtalhos(comandosAtalho, ObterArquivoIdioma(idioma));
        }

        public void SalvarAtalhosPastaLocal(ComandoAtalhoColecao comandosAtalho)
        {
            this.SalvarAtalhos(comandosAtalho, ArquivoLocal);
        }

        /// <summary>
        /// Shortcuts without any key combination are left out of the file, so saving after clearing
        /// a shortcut's keys drops that entry. A null collection writes nothing and leaves the file
        /// untouched.
        /// </summary>
        public void SalvarAtalhos(ComandoAtalhoColecao comandosAtalho, string arquivo)
        {
            if (comandosAtalho == null) return;
            Nodo nodo = new Nodo();
            nodo.Nome = ComandoAtalhoColecao.ATALHOS;
            ComandoAtalhoSerializer serializer = new ComandoAtalhoSerializer();
            foreach (ComandoAtalho comandoAtalho in comandosAtalho)
            {
                if (comandoAtalho.CombinacoesTeclas.Count > 0)
                {
                    nodo.Filhos.Add(serializer.Serializar(comandoAtalho));
                }
            }
            this.SalvarXML(nodo, arquivo);
        }

        /// <summary>
        /// When the local folder is not registered the path is null, File.Exists returns false and
        /// nothing is deleted.
        /// </summary>
        public void RemoverArquivoAtalhosLocais()
        {
            string arquivoLocal = this.ArquivoLocal;
            if (File.Exists(arquivoLocal))
            {
                File.Delete(arquivoLocal);
            }
        }
        #endregion

        #region Métodos privados
        /// <summary>
        /// Asks GestorIdiomas for the language-specific name derived from the full path of
        /// shortcuts.shortcuts in the program's Shortcuts folder; this is the save target.
        /// </summary>
        private string ObterArquivoIdioma(Idioma idioma)
        {
            GestorIdiomas gestorIdiomas = GestorIdiomas.GetGestorIdiomas();
            return gestorIdiomas.ObterArquivoIdioma(Path.Combine(this.PastaAtalhosPrograma, ARQUIVO_ATALHOS), idioma, false);
        }

        /// <summary>
        /// Passes folder and file name separately to GestorIdiomas; this is the path used when
        /// loading.
        /// </summary>
        private string ObterArquivoIdiomaExistente(Idioma idioma)
        {
            GestorIdiomas gestorIdiomas = GestorIdiomas.GetGestorIdiomas();
            return gestorIdiomas.ObterArquivoIdiomaExistente(this.PastaAtalhosPrograma, ARQUIVO_ATALHOS, idioma);
        }

        /// <summary>
        /// Creates the target folder when it is missing, such as the Shortcuts subfolder of a new
        /// local folder, before Nodo writes the file.
        /// </summary>
        private void SalvarXML(Nodo nodo, string arquivo)
        {
            string pasta = Path.GetDirectoryName(arquivo);
            if (!Directory.Exists(pasta))
            {
                Directory.CreateDirectory(pasta);
            }
            nodo.SalvaXML(arquivo);
        }

        /// <summary>
        /// For an idioma with a Pais, the base language with the same NomeIdioma and no country is
        /// loaded first as non-editable. The country file is then inserted at index 0 with merging,
        /// so its entries come first and add their combinations to base entries for the same
        /// command. teclasEditaveis applies only to the idioma's own file.
        /// </summary>
        private ComandoAtalhoColecao InternalCarregarAtalhosIdioma(Idioma idioma, bool teclasEditaveis)
        {
            ComandoAtalhoColecao OutrosIdiomasAtalhos = new ComandoAtalhoColecao();
            ComandoAtalhoColecaoFactory fabrica = new ComandoAtalhoColecaoFactory();
            if (idioma.Pais != null)
            {
                OutrosIdiomasAtalhos.Add(fabrica.Fabricar(this.ObterArquivoIdiomaExistente(new Idioma(idioma.NomeIdioma)), false), false);
            }
            OutrosIdiomasAtalhos.Insert(0, fabrica.Fabricar(this.ObterArquivoIdiomaExistente(idioma), teclasEditaveis), true);
            return OutrosIdiomasAtalhos;
        }
        #endregion
    }
}
