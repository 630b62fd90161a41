/*
 * Builds and reads a search cache file of explorer items, kept per registry ID and per language.
 * GerarCache starts a background thread that waits for Indexador to finish loading and walks a
 * snapshot of its entries. The thread skips items hidden under a blocked registration and writes
 * one XML "item" line per item, or one per proposed value, between an opening and a closing ITENS
 * tag. CarregarCache parses that file back into ItemCache objects. Listeners registered in the
 * constructor cancel generation and delete the file when a reset starts, and allow generation
 * again only after the matching finish command.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using SymeZa.Repositorio;
using SymeZa.XML;
using SymeZa.Comando;
using SymeZa.VSA;
using System.Runtime.InteropServices;
using System.Globalization;
using SymeZa.Globalizacao;
using SymeZa.ClassesPadroes;
using SymeZa.Utilitarios;


namespace SymeZa.Explorador.Localizar
{
	/// <summary>
	/// Only reachable through GetIndexador, since the constructor is private.
	/// </summary>
	public class IndexadorLocalizar
	{

		//Variaveis
		private const string ARQUIVO_CACHE = "search.cache";
        private const string BANCO_REPOSITORIO = "search";
        /// <summary>
        /// The worker checks this between entries and between proposed values. Cancelar sets it,
        /// and each new generation clears it.
        /// </summary>
        private bool m_cancelar=false;
        private bool m_geracaoInterrompida=false;
        private bool m_gerando=false;
        private Thread m_threadCache;
        private static IndexadorLocalizar m_indexador=null;
        
        private string m_arquivoArquivoCache=string.Empty;
        /// <summary>
        /// Cache para reuso de objetos.  
        /// </summary>
        private static ObjectPool Pool;
        /// <summary>
        /// False between a start command and its finish command, and GerarCache does nothing while
        /// it is false.
        /// </summary>
        private bool m_finalizouResetarGestores = true;

		//Construtor
		private IndexadorLocalizar()
		{
            Pool = new ObjectPool();
            Pool.RegisterType(typeof(Atributo), Atributo.CreateInstance, 0, 1000, 1);
            // Every start-type command routes to IniciarResetarGestores, which cancels and deletes
            // the cache. Every finish-type command routes to FinalizarResetarGestores, which
            // re-enables generation.
            GestorComandos.GetGestorComandos().RegistrarOuvidor("IniciarAlterarSistema", IniciarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("IniciarResetarGestoresSimples", IniciarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("IniciarResetarGestoresCompleto", IniciarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("FinalizarResetarGestoresSimples", FinalizarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("FinalizarResetarGestoresCompleto", FinalizarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("FinalizarAlterarSistema", FinalizarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("InicouReindexarBiblioteca", IniciarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("ReindexouBiblioteca", FinalizarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("IniciouReindexarIndexador", IniciarResetarGestores);
            GestorComandos.GetGestorComandos().RegistrarOuvidor("FinalizouReindexarIndexador", FinalizarResetarGestores);    
            // The thread is only created here, and GerarCache starts it.
            InstanciarThread();
		}

        //Propriedades
        public bool GeracaoInterrompida
        {
            get { return m_geracaoInterrompida; }
            set { m_geracaoInterrompida = value; }
        }
        public bool Gerando {
            get { return m_gerando; }
            set { m_gerando = value; }
        }
        private string ArquivoCache
        {
            get
            {
                // Recomputed on every read, so the path follows the current registry ID and
                // language. With ID "7" and language id "pt" it is
                // LocalFolder\Repository\7_pt_search.cache. Without an ID entry the name starts
                // with the language id.
                Hashtable registro = Repositorio.Repositorio.GetRepositorio().ObterListaRegistros(eLocalizacaoRegistro.EmpresaProjeto, "Registro");
                string strCache = string.Empty;
                if(registro!=null && registro.Contains("ID"))
                {
                    strCache = registro["ID"].ToString()+"_";
                }
                strCache+= GestorIdiomas.GetGestorIdiomas().IdiomaAtual.Id+"_";
                m_arquivoArquivoCache= Path.Combine(PegarPastaRepositorio(false), strCache + ARQUIVO_CACHE);
                return m_arquivoArquivoCache;
            }
        }

        //Metodos
        public static IndexadorLocalizar GetIndexador()
        {
            // Creates the instance lazily on first call. After ResetIndexadorLocalizar the next
            // call runs the constructor again, with a new pool and another round of listener
            // registrations.
            if (m_indexador==null)
            {
                m_indexador = new IndexadorLocalizar();
            }
            return m_indexador;
        }

        public static void ResetIndexadorLocalizar()
        {
            m_indexador = null;
        }
		
        public void Cancelar()
        {
            // This only raises the flag, and the worker stops at its next check. Gerando is
            // cleared right away instead of when the thread exits.
            m_cancelar = true;
            Gerando = false;
        }

        /// <summary>
        /// Carrega cache e retorna a lista de itencache
        /// </summary>
        /// <returns></returns>
        public List<ItemCache> CarregarCache()
        {
            // Reads the whole file as one node tree, and children whose id is empty are skipped.
            List<ItemCache> itensCache = new List<ItemCache>();
            Nodo nodoCache= new Nodo(ArquivoCache);
            for(int i=0;i<nodoCache.Filhos.Count;i++)
            {
                if (!string.IsNullOrEmpty(nodoCache.Filhos[i].Atributos["id"].Valor))
                {
                    ItemCache itemCache = new ItemCache();
                    itemCache.ArquivoImagem = nodoCache.Filhos[i].Atributos["imageFile"].Valor;
                    itemCache.Descricao = nodoCache.Filhos[i].Atributos["description"].Valor;
                    itemCache.Nome = nodoCache.Filhos[i].Atributos["name"].Valor;
                    itemCache.Id = nodoCache.Filhos[i].Atributos["id"].Valor;
                    itemCache.CaminhoFisico = nodoCache.Filhos[i].Atributos["path"].Valor;
                    itemCache.CaminhoVirtual = nodoCache.Filhos[i].Atributos["virtualPath"].Valor;
                    string tags = nodoCache.Filhos[i].Atributos["tags"].Valor;
                    if (!String.IsNullOrEmpty(tags))
                    {
                        string[] tagArray=tags.Split(';');
                        itemCache.Tags.AddRange(tagArray);
                    }
                    // Only lines written per proposed value carry this attribute. Otherwise
                    // IndiceValorProposto stays -1. int.Parse throws on a non-numeric value.
                    if (nodoCache.Filhos[i].Atributos.Exists("proposedValueIndex"))
                    {
                        itemCache.IndiceValorProposto = int.Parse(nodoCache.Filhos[i].Atributos["proposedValueIndex"].Valor);
                    }    
                    // IndexOf returning 0 means the group value starts with "Y", ignoring case
                    // under the current culture. The writer stores exactly "Y".
                    if (CultureInfo.CurrentCulture.CompareInfo.IndexOf(nodoCache.Filhos[i].Atributos["group"].Valor, "Y", CompareOptions.IgnoreCase) == 0)
                    {
                        itemCache.EhGrupo = true;
                    }                     
                    itensCache.Add(itemCache);
                }
            }
            nodoCache = null;
            return itensCache;
        }
      

        /// <summary>
        /// Cria uma thread para gerar Cache
        /// </summary>
        public void GerarCache()
        {
            // A live worker, an unfinished reset, or a generation flagged as running each make the
            // call a no-op.
            if (m_threadCache.IsAlive || m_threadCache.ThreadState==ThreadState.Running)
            {
                return;
            }
            if (!m_finalizouResetarGestores)
            {
                return;
            }
            if (Gerando)
            {
                return;
            }
            // A Thread object cannot be started twice, so a finished or aborted worker is replaced
            // with a fresh one before Start.
            if (m_threadCache == null || m_threadCache.ThreadState == ThreadState.Aborted || m_threadCache.ThreadState == ThreadState.Stopped)
            {
                InstanciarThread();
            }
            m_threadCache.Start();
        }

        #region Escrita do cache
        private void AddText(FileStream fs, string value)
        {
            // GetBytes does not emit the UTF-8 preamble, so each call appends only the text plus
            // CRLF, making one line of the file.
            byte[] info = new UTF8Encoding(true).GetBytes(value + "\r\n");
            fs.Write(info, 0, info.Length);
        }

        /// <summary>
        /// Refills the reused node with one item's attributes in this order: group or imageFile,
        /// path, virtualPath, name, optional description, optional tags, then id.
        /// </summary>
        private void CriarNodoItemCache(EntradaIndexador entrada, ItemExplorador item, Nodo nodoAux)
        {
            
            //Performance de Atributos (Usando Cache).
            foreach(Atributo atributo in nodoAux.Atributos.GetArray())
            {
                // The previous item's attributes are cleared and returned to the pool before the
                // node is reset, so the calls below can take them again.
                atributo.Clear();
                Pool.ReleaseObject(atributo);
            }
            nodoAux.Clear();
            nodoAux.Nome = "item";

            string strNomeArquivoAux;
            Atributo novoAtributo=null;
            if (entrada.EhGrupo)
            {
                novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
                novoAtributo.Nome = "group";
                novoAtributo.Valor = "Y"; 
                nodoAux.Atributos.Add(novoAtributo);
            }
            else
            {
                strNomeArquivoAux = item.Imagem;
                if (!String.IsNullOrEmpty(strNomeArquivoAux))
                {
                    novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
                    novoAtributo.Nome = "imageFile";
                    novoAtributo.Valor = strNomeArquivoAux;
                    nodoAux.Atributos.Add(novoAtributo);
                }
            }
            novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
            novoAtributo.Set("path", entrada.Pasta);
            nodoAux.Atributos.Add(novoAtributo);
            novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
            // Groups store their own full path, while ordinary items store their parent's path.
            novoAtributo.Set("virtualPath", ExploradorCtrl.GetExploradorCtrl().GetCaminhoCompleto(entrada.EhGrupo?(GrupoExp)item:item.Pai, false));
            nodoAux.Atributos.Add(novoAtributo);
            string strNameAux = item.ObterNomeMontado();
            novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
            novoAtributo.Set("name", strNameAux);
            nodoAux.Atributos.Add(novoAtributo);

            if (!string.IsNullOrEmpty(item.Descricao))
            {
                // The description is written only when it differs from the assembled name,
                // ignoring case.
                if (string.Compare(nodoAux.Atributos["name"].Valor, item.Descricao, true) != 0)
                {
                    novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
                    novoAtributo.Set("description", item.Descricao);
                    nodoAux.Atributos.Add(novoAtributo);
                }
            }
            string tags = string.Empty;
            string strNomeMontadoRemoverAcentuacao = Str.RemoveAcentuacao(strNameAux,false,false);
            string strDescricaoRemoverAcentuacao = Str.RemoveAcentuacao(item.Descricao, false,false);

            // Tags hold the output of Str.RemoveAcentuacao only when it changed the name or the
            // description. When both changed, the two strings are joined with no separator.
            if(string.Compare(strNomeMontadoRemoverAcentuacao,strNameAux)!=0){
                tags = strNomeMontadoRemoverAcentuacao;
            }
            if (string.Compare(strDescricaoRemoverAcentuacao, item.Descricao) != 0)
            {
                tags += strDescricaoRemoverAcentuacao;
            }

            if (!string.IsNullOrEmpty(tags))
            {
                novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
                novoAtributo.Set("tags", tags);
                nodoAux.Atributos.Add(novoAtributo);
            }  
            
            novoAtributo = Pool.GetObject(typeof(Atributo)) as Atributo;
            novoAtributo.Set("id", item.Id);
            nodoAux.Atributos.Add(novoAtributo);
        }

        private bool EhCadastroBloqueado()
        {
            // Catalog mode never blocks. Otherwise a missing CadastroBloqueado object counts as
            // blocked, and a present one is cast to bool.
            object ehCatalogo = VSARuntime.GetRuntime().ObterInstanciaObjeto("IsCatalog");
            bool bEhCatalogo = (bool)ehCatalogo;
            if (bEhCatalogo)
            {
                return false;
            }
            object cadastroBloqueado = VSARuntime.GetRuntime().ObterInstanciaObjeto("CadastroBloqueado");
            if (cadastroBloqueado == null)
            {
                return true;
            }
            return (bool)cadastroBloqueado;
        }

        private bool EhItemOculto(ItemExplorador item)
        {
            // Hiding only applies under a blocked registration. The loop walks from the item up
            // through its parents. Reaching a root group means visible, and an invisible item or
            // ancestor that the user did not hide means hidden. Example: an item under invisible
            // group G under root R is hidden, unless the user hid G.
            if (!EhCadastroBloqueado())
            {
                return false;
            }
            while (item != null)
            {
                if (ExploradorCtrl.GetExploradorCtrl().EhGrupoRaiz(item.Id))
                {
                    return false;
                }
                if (item.Invisivel && !ItemFoiOcultoPeloUsuario(item))
                {
                    return true;
                }
                item = item.Pai;
            }
            return false;
        }

        private void FinalizarResetarGestores(Object sender, DispararGatilhoEventArgs gatilho)
        {
            // Set by every finish command, and it lets GerarCache start the worker again.
            m_finalizouResetarGestores = true;
        }

        /// <summary>
        /// Enquanto a indexacao nao terminar, o cache tbm nao pode ser gerado, pois sem a indexacao ele nao terminaria
        /// </summary>
        private void GerarCacheThread()
        {
            // Worker body. buffer counts entries handled since the stream was last opened.
            int buffer = 0;
            ItemExplorador item=null;
            FileStream fs = null;

            try
            {
                Gerando = true;
                GeracaoInterrompida = false;
                m_cancelar = false;
                // Returns early when the existing file is complete and no marker asks for a
                // rebuild. The finally block still runs.
                if(!PrecisaGerarCache()){
                    return;
                }
                Nodo nodoItens = new Nodo("ITENS", string.Empty);


                //Espera a indexacao para pegar os itens
                while (!Indexador.Instance.CargaConcluida) ;

                // The loop above spins until Indexador reports loading done. The entries are then
                // copied, so later changes to the live dictionary do not affect this pass.
                Dictionary<string, EntradaIndexador> dicEntradas = new Dictionary<string, EntradaIndexador>(Indexador.Instance.Entradas);
                if (File.Exists(ArquivoCache))
                {
                    File.Delete(ArquivoCache);
                }

                fs = new FileStream(ArquivoCache, FileMode.CreateNew, FileAccess.Write, FileShare.Write);
                // The empty ITENS element is serialized and its self-closing form is turned into
                // an opening tag. Items are appended after it, and the closing tag comes only
                // after the loop. A cancelled or failed pass therefore leaves the file without
                // "</ITENS>", and VerifyConsistent flags that next time.
                string strXML = nodoItens.SalvaStringXML(false, true);
                strXML = strXML.Replace(" />",">");
                AddText(fs, strXML);
                nodoItens = null;

                Nodo nodoAux = new Nodo(true);
                Nodo nodoAux1 = new Nodo(true);
                foreach (EntradaIndexador entrada in dicEntradas.Values)
                {
                    // The stream is flushed, closed and reopened in append mode every 3001
                    // entries. For example, entries 1 to 3000 raise buffer to 3000, and entry 3001
                    // reopens the stream and resets buffer to 0.
                    if (buffer == 3000)
                    {
                        fs.Flush();
                        fs.Close();
                        fs = null;
                        buffer = 0;
                        fs = new FileStream(ArquivoCache, FileMode.Append, FileAccess.Write, FileShare.Write);
                    }
                    else
                    {
                        buffer++;
                    }
                    if (m_cancelar)
                    {
                        return;
                    }
                    item = ExploradorCtrl.GetExploradorCtrl().GetItem(entrada.ID);

                    if (item != null)
                    {
                        if (EhItemOculto(item))
                        {
                            continue;
                        }
                        // Items with proposed values produce one line per child of PROPOSEDVALUES.
                        // Each line gets a name built from that value and a PROPOSEDVALUEINDEX
                        // equal to its position j. If NodoInsertDimension is null, no line is
                        // written.
                        if (item.PossuiProposedValues)
                        {
                            if (item.NodoInsertDimension != null)
                            {
                                nodoAux1.Clear();
                                // Works on a copy parsed from the dimension node's XML, with
                                // children linked to parents before PROPOSEDVALUES is read.
                                nodoAux1.AbreStringXML(item.NodoInsertDimension.SalvaStringXML());
                                ServicoPegaNodo.GetServicoPegaNodo().CompletarNodosFilhosComPai(nodoAux1);
                                Nodo nodoProposedValues = nodoAux1.Filhos["PROPOSEDVALUES"];
                                if (nodoProposedValues != null)
                                {
                                    for (int j = 0; j < nodoProposedValues.Filhos.Count; j++)
                                    {
                                        if (m_cancelar)
                                        {
                                            return;
                                        }
                                        try
                                        {
                                            CriarNodoItemCache(entrada, item, nodoAux);
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        nodoAux.Atributos["NAME"].Valor = item.ObterNomeMontado(item.Nome, nodoProposedValues.Filhos[j]);
                                        nodoAux.Atributos.Add(new Atributo("PROPOSEDVALUEINDEX", j.ToString()));
                                        AddText(fs, nodoAux.SalvaStringXML(true,true));
                                    }
                                    nodoProposedValues = null;
                                }
                            }
                        }
                        else
                        {
                            CriarNodoItemCache(entrada, item, nodoAux);
                            AddText(fs, nodoAux.SalvaStringXML(true,true));
                        }
                        // Runs for every found, non-hidden item, whether or not any line was
                        // written for it.
                        item.Resetar();
                    }
                }
                dicEntradas.Clear();
                dicEntradas = null;
                // The closing tag is what marks the file complete for VerifyConsistent.
                AddText(fs, "</ITENS>");
                fs.Close();
                fs = null;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
            }
            finally
            {
                // Closes a stream left open by an early return or an exception.
                if (fs != null)
                {
                    try
                    {
                        fs.Close();
                    }
                    catch (Exception)
                    {
                    }
                    fs = null;
                }
                Gerando = false;
                // Deleting the "GerarCacheLocalizar" marker in PastaLocal stops PrecisaGerarCache
                // from forcing a rebuild. This happens after every pass, including cancelled or
                // failed ones.
                string pastaLocal = VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaLocal") as string;
                File.Delete(Path.Combine(pastaLocal, "GerarCacheLocalizar"));
                VSARuntime.GetRuntime().CleanUp();
            }
           
        }


        private void IniciarResetarGestores(Object sender, DispararGatilhoEventArgs gatilho)
        {
            // Stops the worker, blocks GerarCache until the finish command, and deletes the cache
            // file, ignoring any failure to delete it.
            Cancelar();
            m_finalizouResetarGestores = false;
            GeracaoInterrompida = true;
            try
            {
                File.Delete(ArquivoCache);
            }
            catch
            {

            }
        }

        private void InstanciarThread()
        {
            ThreadStart topStart = new ThreadStart(GerarCacheThread);
            m_threadCache = new Thread(topStart);
            m_threadCache.Name = "Thread Gerar Cache";
            // A background thread does not keep the process alive at exit. GerarCache calls this
            // method again to replace a finished thread.
            m_threadCache.IsBackground = true;
        }
        #endregion

        private bool ItemFoiOcultoPeloUsuario(ItemExplorador item)
        {
            // True when the navigator's visibility manager lists the item's id.
            return SymeZa.Navegador.Backend.GestorVisibilidadeItensNavegador.GetGestorVisibilidadeItensNavegador().ContainsItemExplorador(item.Id);
        }

        private string PegarPastaRepositorio(bool system)
        {
             // The system flag selects SystemFolder instead of LocalFolder, and the result is
             // always its "Repository" subfolder.
             return Path.Combine(VSARuntime.GetRuntime().ObterInstanciaObjeto(system ? "SystemFolder" : "LocalFolder").ToString(), "Repository");
        }

        public bool PrecisaGerarCache(){
            // A rebuild is needed when the file is missing, when VerifyConsistent reports it
            // incomplete, or when the marker file exists in PastaLocal.
            if (!File.Exists(ArquivoCache))
            {
                return true;
            }
            if(VerifyConsistent())
                return true;
            string pastaLocal = VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaLocal") as string;
            return File.Exists(Path.Combine(pastaLocal, "GerarCacheLocalizar"));
        }

        private void ThreadProc(Object stateInfo)
        {
            GerarCacheThread();
        }

        private bool VerifyConsistent()
        {
            // Returns false only when the file looks complete: the seven characters read at
            // position 40 are "<ITENS>" and the last 10 bytes contain "</ITENS>". Any other
            // content returns true, which PrecisaGerarCache treats as needing a rebuild.
            using (StreamReader sr = new StreamReader(ArquivoCache))
            {
                string abreTagItens = "<ITENS>";
                string fechaTagItens = "</ITENS>";
                char[] buffer = new char[7];
                sr.BaseStream.Position = 40;
                sr.Read(buffer, 0, buffer.Length);
                string leitura = new string(buffer);
                if (leitura.Equals(abreTagItens))
                {
                    // The reader's buffered text is discarded so that the read after moving
                    // BaseStream starts at the new position.
                    sr.DiscardBufferedData();
                    sr.BaseStream.Position = sr.BaseStream.Length - 10;
                    buffer = new char[10];
                    sr.Read(buffer, 0, buffer.Length);
                    leitura = new string(buffer);
                    if (leitura.Contains(fechaTagItens))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
