/*
 * Finds an explorer item's file and its parent group's file on disk, and edits group and entity
 * XML as text. The constructor records the item's Def and the parent's Def and name. It then walks
 * the parent chain to build PastaArquivo, the parent's folder, and PastaGrupo, the folder one
 * level up that holds the parent's group file. AtualizarGrupo loads that group file as a Nodo to
 * choose where a new EXPLORERITEM goes. It then splices the re-serialized collection back into the
 * raw text, so the rest of the file keeps its formatting. The line helpers split text with a
 * multiline "^.*$" regex, where line indexes are zero-based and values keep any trailing \r.
 */
namespace SymeZa.Explorador
{
    public class NodoEntidadeGrupo
    {
        private string m_pastaArquivo;
        private string m_pastaGrupo;
        private string m_arquivo;
        private string m_arquivoGrupo;
        private string m_nomeGrupo;
        private ItemExplorador m_itemExplorador;

        public NodoEntidadeGrupo()
        {
        }

        /// <summary>
        /// A null item leaves every field null. Otherwise the item must have a parent, because the
        /// parent's Def and Nome are read here.
        /// </summary>
        public NodoEntidadeGrupo(ItemExplorador entidadeGrupo)
        {
            if(entidadeGrupo == null)
                return;
            EntidadeGrupo = entidadeGrupo;
            Arquivo = EntidadeGrupo.Def;
            ArquivoGrupo = EntidadeGrupo.Pai.Def;
            NomeGrupo = EntidadeGrupo.Pai.Nome;
            SetarAtributosEntidadeGrupo();
        }

        public string PastaArquivo
        {
            get { return m_pastaArquivo; }
            set { m_pastaArquivo = value; }
        }

        public string PastaGrupo
        {
            get { return m_pastaGrupo; }
            set { m_pastaGrupo = value; }
        }

        public string Arquivo
        {
            get { return m_arquivo; }
            set { m_arquivo = value; }
        }

        public string ArquivoGrupo
        {
            get { return m_arquivoGrupo; }
            set { m_arquivoGrupo = value; }
        }

        public string NomeGrupo
        {
            get { return m_nomeGrupo; }
            set { m_nomeGrupo = value; }
        }

        private ExploradorCtrl Explorador{get{return ExploradorCtrl.GetExploradorCtrl();}}
        public ItemExplorador EntidadeGrupo { get { return m_itemExplorador; } set { m_itemExplorador = value; } }

        /// <summary>
        /// Serializes the filled template and keeps only the line at index 1, which must be the
        /// GROUP opening tag. It then wraps that line in a fixed declaration and an empty
        /// EXPLORERITEMCOLLECTION. NAME and DIRECTORY both get the same name.
        /// </summary>
        public string CriarNodoGrupo(string name)
        {
            var nodo = new SymeZa.XML.Nodo();
            nodo.AbreStringXML("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n\r\n<GROUP NAME=\"\" DIRECTORY=\"\">\r\n\r\n" +
                               "<EXPLORERITEMCOLLECTION>\r\n\r\n</EXPLORERITEMCOLLECTION>\r\n\r\n</GROUP>");
            nodo.Atributos["NAME"].Valor = name;
            nodo.Atributos["DIRECTORY"].Valor = name;
            string stringXML = nodo.SalvaStringXML();
            string linhaStingXML = ObterLinhaNodo(stringXML, 1);
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\r\n"+
                   linhaStingXML +"\r\n\t"+
                   "<EXPLORERITEMCOLLECTION>\r\r\n\t" +
                   "</EXPLORERITEMCOLLECTION>\r\r\n" +
                   "</GROUP>";
        }

        /// <summary>
        /// Sets NAME and the VALUE of the Descricao attribute through Nodo. It then rebuilds the
        /// text from a fixed template, using only the index-1 lines of the whole serialization and
        /// of the ATTRIBUTE element. ICON, DRAWING ID and the three dimensions therefore always
        /// come out empty.
        /// </summary>
        public string CriarNodoEntidade(string name, string descricao)
        {
            var nodo = new SymeZa.XML.Nodo();
            nodo.AbreStringXML("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" +
                               "<ENTITY NAME=\"\" ICON=\"\">\r\n\r\n" +
                               "\t<ATTRIBUTES>\r\n" +
                               "\t\t<ATTRIBUTE ID=\"Descricao\" VALUE=\"\" />\r\n" +
                               "\t</ATTRIBUTES>\r\n\r\n" +
                               "\t<DRAWING ID=\"\" />\r\n\r\n" +
                               "\t<INSERTDIMENSION WIDTH=\"\" HEIGHT=\"\" DEPTH=\"\" />\r\n" +
                               "</ENTITY>");
            nodo.Atributos["NAME"].Valor = name;
            nodo.Filhos["ATTRIBUTES"].Filhos["ATTRIBUTE"].Atributos["VALUE"].Valor = descricao;
            string stringXML = nodo.SalvaStringXML();
            string linhaStingXML = ObterLinhaNodo(stringXML, 1);
            string linhaAttributes = ObterLinhaNodo(nodo.Filhos["ATTRIBUTES"].Filhos["ATTRIBUTE"].SalvaStringXML(), 1);
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\r\n" +
                   linhaStingXML + "\r\n" +
                   "\t<ATTRIBUTES>\r\n"+
                   "\t\t" + linhaAttributes + "\r\n" +
                   "\t</ATTRIBUTES>\r\n\r\n" +
                   "\t<DRAWING ID=\"\" />\r\n\r\n" +
                   "\t<INSERTDIMENSION WIDTH=\"\" HEIGHT=\"\" DEPTH=\"\" />\r\r\n" +
                   "</ENTITY>";
        }

        /// <summary>
        /// Example: ancestors whose Diretorio is "Lib" (the root) and "Moveis" (the direct parent)
        /// give caminhos ["Lib", "Moveis"], url "Lib\Moveis\" and urlDoGrupo "Lib\". Both are
        /// combined with the library folder. Insert(0, ...) puts the root first. With a single
        /// ancestor, urlDoGrupo stays empty and PastaGrupo is the library folder itself.
        /// </summary>
        public void SetarAtributosEntidadeGrupo()
        {
            var caminhos = new System.Collections.Generic.List<string>();
            for (var itemPai = EntidadeGrupo.Pai; itemPai != null; itemPai = itemPai.Pai)
            {
                caminhos.Insert(0,itemPai.Diretorio);
            }
            var url = System.String.Empty;
            var urlDoGrupo = System.String.Empty;
            for (int x = 0; x < caminhos.Count; x++)
            {
                url = url + caminhos[x] + "\\";
                if (x < caminhos.Count-1)
                {
                    urlDoGrupo = urlDoGrupo + caminhos[x] + "\\";
                }
            }
            PastaArquivo = System.IO.Path.Combine(Explorador.PastaDaBiblioteca, url);
            PastaGrupo = System.IO.Path.Combine(Explorador.PastaDaBiblioteca, urlDoGrupo);
        }

        /// <summary>
        /// Removes the characters of line linha (zero-based), including a trailing \r, but keeps
        /// its \n. Later line indexes therefore do not shift. An index past the last line returns
        /// the text unchanged.
        /// </summary>
        public string RemoverLinha(string texto, int linha)
        {
            var regEx = new System.Text.RegularExpressions.Regex("^.*$", System.Text.RegularExpressions.RegexOptions.Multiline);
            var matchCollection = regEx.Matches(texto);
            if (matchCollection.Count > linha)
            {
                texto = texto.Remove(matchCollection[linha].Index, matchCollection[linha].Length);
            }
            return texto;
        }

        /// <summary>
        /// Returns null for a missing file. Otherwise it reads the whole file as UTF-8 while still
        /// allowing other readers.
        /// </summary>
        public string CarregarArquivo(string arquivo)
        {
            if (!(System.IO.File.Exists(arquivo)))
                return null;

            var textoDoArquivo = string.Empty;
            using (var fileStream = new System.IO.FileStream(arquivo, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                using (var streamReader = new System.IO.StreamReader(fileStream, System.Text.Encoding.UTF8))
                {
                    textoDoArquivo = streamReader.ReadToEnd();
                }
            }
            return textoDoArquivo;
        }

        /// <summary>
        /// Creates or overwrites the file with the UTF-8 text, denying other access while writing.
        /// </summary>
        public void SalvarArquivo(string arquivo, string conteudo)
        {
            using (var fileStream = (new System.IO.FileStream(arquivo, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None)))
            {
                using (var streamWriter = (new System.IO.StreamWriter(fileStream, System.Text.Encoding.UTF8)))
                {
                    streamWriter.Write(conteudo);
                }
            }
        }

        /// <summary>
        /// Moves the index-1 line, minus its first \r, to the front and puts a tab before each
        /// remaining line.
        /// </summary>
        public string InserirTabs(string nodo)
        {
            //Obtém o atributo Nodo="SALA"
            var primeiraLista = this.ObterLinhaNodo(nodo, 1);
            //Remove o atributo Nodo="SALA"
            nodo = this.RemoverLinha(nodo, 1);
            //remove quebra de linha do atributo Nodo="SALA"
            primeiraLista = this.RemoverPrimeiraQuebraLinha(primeiraLista);
            var regEx = new System.Text.RegularExpressions.Regex("^.*$", System.Text.RegularExpressions.RegexOptions.Multiline);
            var matchCollection = regEx.Matches(nodo);
            //retorna null se não encontrar nenhuma linha no xml;
            if (matchCollection.Count == 0)
            {
                return null;
            }
            // Starts as null. C# string concatenation treats null as empty, so the first append
            // yields a normal string.
            string retorno = null;
            for (var x = 0; x < matchCollection.Count; x++)
            {
                //retirando a linha 1, pois no caso de atritutos de nodo
                //a segunda linha é igual a primeira
                if(x == 1)
                    continue;
                // No separator is added between lines, so any break in the result comes only from
                // characters kept in the match values, such as a trailing \r. Index 1 at this
                // point is the line emptied by RemoverLinha above.
                retorno = retorno + "\t" + matchCollection[x];
            }
            retorno = primeiraLista + retorno;
            return retorno;
        }

        public string InserirTabsSemRemoverQuebraLinha(string nodo)
        {
            var primeiraLinha = this.ObterLinhaNodo(nodo, 1); //Obtém o atributo Nodo="SALA"
            var segundaLinha = this.ObterLinhaNodo(nodo, 2);//Obtém o atributo <NODO>
            nodo = this.RemoverLinha(nodo, 1); //Remove o atributo Nodo="SALA"
            nodo = this.RemoverLinha(nodo, 2); //Remove o atributo <nodo>
            segundaLinha = this.RemoverPrimeiraTabulacao(segundaLinha);
            var regEx = new System.Text.RegularExpressions.Regex("^.*$", System.Text.RegularExpressions.RegexOptions.Multiline);
            var matchCollection = regEx.Matches(nodo);
            if (matchCollection.Count == 0)
            {                
                return null;
            }
            string retorno = null;
            for (var x = 1; x < matchCollection.Count; x++)
            {
                if (matchCollection[x].Value == "\t" || matchCollection[x].Value == "")
                    continue;
                retorno = retorno + "\t" + matchCollection[x];
            }
            retorno = primeiraLinha + "\t" + segundaLinha + retorno;
            return retorno;
        }

        /// <summary>
        /// Removes only the first \r, wherever it is. For example, "a\r\nb" becomes "a\nb", and the
        /// \n stays.
        /// </summary>
        public string RemoverPrimeiraQuebraLinha(string nodo)
        {
            if (nodo == null)
            {
                return null;
            }
            if (System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(nodo, "\r", System.Globalization.CompareOptions.IgnoreCase) < 0)
            {
                return nodo;
            }
            nodo = nodo.Remove(System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(nodo,
                                                                                      "\r",
                                                                                      System.Globalization.CompareOptions.IgnoreCase),
                                                                                      "\r".Length);
            return nodo;
        }

        /// <summary>
        /// Removes only the first tab anywhere in the text. For example, "\t\t&lt;X&gt;" becomes
        /// "\t&lt;X&gt;".
        /// </summary>
        public string RemoverPrimeiraTabulacao(string nodo)
        {
            if (nodo == null)
            {
                return null;
            }
            if (System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(nodo, "\t", System.Globalization.CompareOptions.IgnoreCase) < 0)
            {
                return nodo;
            }
            nodo = nodo.Remove(System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(nodo,
                                                                                      "\t",
                                                                                      System.Globalization.CompareOptions.IgnoreCase),
                                                                                      "\t".Length);
            return nodo;
        }

        public string ObterLinhaNodo(string nodo, int linha)
        {
            var regEx = new System.Text.RegularExpressions.Regex("^.*$", System.Text.RegularExpressions.RegexOptions.Multiline);
            var matchCollection = regEx.Matches(nodo);
            if (matchCollection.Count > linha)
            {
                return matchCollection[linha].Value;
            }
            return "";
        }


        /// <summary>
        /// Returns the first line that contains argumento, ignoring case, or null when no line
        /// does.
        /// </summary>
        public string ObterLinhaNodo(string nodo, string argumento)
        {
            var regEx = new System.Text.RegularExpressions.Regex("^.*$", System.Text.RegularExpressions.RegexOptions.Multiline);
            var matchCollection = regEx.Matches(nodo);
            if (matchCollection.Count < 0)
            {
                return null;
            }
            for (int x = 0; x < matchCollection.Count; x++)
            {
                if (System.Globalization.CultureInfo.InvariantCulture.CompareInfo.IndexOf(matchCollection[x].Value, argumento,
                                                                          System.Globalization.CompareOptions.IgnoreCase) >=
                    0)
                    return matchCollection[x].Value;
            }
            return null;
        }

        /// <summary>
        /// Replace swaps every occurrence of the found line's text anywhere in nodo, not just that
        /// one line. Returns null when no line contains OldValue.
        /// </summary>
        public string SubstituirLinha(string nodo, string OldValue, string NewValue)
        {
            string linha = this.ObterLinhaNodo(nodo, OldValue);
            if (linha == null)
            {
                return null;
            }
            var novoNodo = nodo.Replace(linha, NewValue);
            return novoNodo;
          
        }

        /// <summary>
        /// Adds an EXPLORERITEM for id to the group file, right after the child whose DEF equals
        /// objetoSelecionado, or at the end when no child matches. Example: DEFs ["a.entity",
        /// "b.entity"] with objetoSelecionado "a.entity" give posicao 1, between the two. Any
        /// tipoNodo other than entity or group adds an item with no attributes.
        /// </summary>
        public void AtualizarGrupo(string id, eTipoNodoEntidadeGrupo tipoNodo, string objetoSelecionado)
        {
           
                var subNodo = new SymeZa.XML.Nodo();
                //cria novo nodo tipo EXPLORERITEM
                subNodo.Nome = "EXPLORERITEM";
                if (tipoNodo == eTipoNodoEntidadeGrupo.entity)
                {
                    subNodo.Atributos.Add(new SymeZa.XML.Atributo("TYPE", "entity"));
                    subNodo.Atributos.Add(new SymeZa.XML.Atributo("ID", id));
                    subNodo.Atributos.Add(new SymeZa.XML.Atributo("DEF", id + ".entity"));
                }
                else if (tipoNodo == eTipoNodoEntidadeGrupo.group)
                {
                    subNodo.Atributos.Add(new SymeZa.XML.Atributo("TYPE", "group"));
                    subNodo.Atributos.Add(new SymeZa.XML.Atributo("ID", id));
                    subNodo.Atributos.Add(new SymeZa.XML.Atributo("DEF", id + ".group"));
                }
            var nodoIndexador = new SymeZa.XML.Nodo();
            nodoIndexador.AbreXML(System.IO.Path.Combine(PastaGrupo, ArquivoGrupo));
            int posicao = -1;
            for (int i = 0; i < nodoIndexador.Filhos["EXPLORERITEMCOLLECTION"].Filhos.Count; i++)
            {
                if (nodoIndexador.Filhos["EXPLORERITEMCOLLECTION"].Filhos[i].Atributos["DEF"].Valor == objetoSelecionado)
                {
                    posicao = i+1;
                    break;
                }

            }
            if (posicao == -1)
            {
                posicao = nodoIndexador.Filhos["EXPLORERITEMCOLLECTION"].Filhos.Count;
            }
            // The file is also read as raw text so that only the EXPLORERITEMCOLLECTION block is
            // replaced. tamanho covers the block from its opening tag through the end of its
            // closing tag.
            string textoDoArquivo = CarregarArquivo(System.IO.Path.Combine(PastaGrupo, ArquivoGrupo));
            var primeiraTag = textoDoArquivo.IndexOf("<EXPLORERITEMCOLLECTION>");
            var tamanho = textoDoArquivo.IndexOf("</EXPLORERITEMCOLLECTION>") - primeiraTag + "</EXPLORERITEMCOLLECTION>".Length;
            nodoIndexador.Filhos["EXPLORERITEMCOLLECTION"].Filhos.Insert(subNodo, posicao);
            textoDoArquivo=textoDoArquivo.Remove(primeiraTag, tamanho);
            var stringXML = nodoIndexador.Filhos["EXPLORERITEMCOLLECTION"].SalvaStringXML();
            stringXML = this.RemoverLinha(stringXML, 0);
            stringXML = this.InserirTabsSemRemoverQuebraLinha(stringXML);
            textoDoArquivo = textoDoArquivo.Insert(primeiraTag, stringXML);
            this.SalvarArquivo(System.IO.Path.Combine(PastaGrupo, ArquivoGrupo), textoDoArquivo);
        }

    }
}
