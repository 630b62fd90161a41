/*
 * Deletes an explorer item. It removes the item's EXPLORERITEM entry, matched by ID, from the
 * parent group's file and rewrites only the collection block of that file. It then deletes the
 * item's file and a folder of the same name beside it. Deletion errors only construct a
 * DialogoErro, and the explorer is reset after the deletion attempt either way.
 */
using System;
using SymeZa.Utilitarios;
using SymeZa.XML;


namespace SymeZa.Explorador.Personalizacao
{
    public class ExcluirEntidadeGrupo
    {
        public ExcluirEntidadeGrupo()
        {
        }

        public void Excluir(ItemExplorador item)
        {
            if (item == null)
                return;
            var entidade = new NodoEntidadeGrupo(item);
            var arquivoGrupo = System.IO.Path.Combine(entidade.PastaGrupo, entidade.ArquivoGrupo);
            var nodoGrupo = new Nodo(arquivoGrupo);
            string arquivo = entidade.CarregarArquivo(arquivoGrupo);
            // Only the first child with a matching ID is removed.
            for (var x=0; x< nodoGrupo.Filhos["EXPLORERITEMCOLLECTION"].Filhos.Count;x++)
            {
                if (nodoGrupo.Filhos["EXPLORERITEMCOLLECTION"].Filhos[x].Atributos["ID"].Valor == item.Id)
                {
                    nodoGrupo.Filhos["EXPLORERITEMCOLLECTION"].Filhos.Remove(x);
                    break;
                }
            }
            string nodo = nodoGrupo.Filhos["EXPLORERITEMCOLLECTION"].SalvaStringXML();
            nodo = entidade.RemoverLinha(nodo, 0);
            arquivo = AtualizarGrupo(arquivo, nodo);
            arquivo = RemoverPrimeiraQuebraLinhaGroup(arquivo);
            // The group file is saved before the item's file is deleted. If the deletion fails,
            // the entry is already gone from the group.
            entidade.SalvarArquivo(arquivoGrupo, arquivo);
            try
            {
                System.IO.File.Delete(System.IO.Path.Combine(entidade.PastaArquivo, entidade.Arquivo));
                // A folder named after the item, in the same directory, is removed along with
                // everything inside it.
                if (System.IO.Directory.Exists(System.IO.Path.Combine(entidade.PastaArquivo, item.Nome)))
                {
                    System.IO.Directory.Delete(System.IO.Path.Combine(entidade.PastaArquivo, item.Nome),true);
                }
            }
            catch (Exception erro)
            {
                var dialogo = new DialogoErro ("Excluindo arquivo ou pasta da entidade/grupo.",
                    string.Empty, string.Empty, erro, null);
            }

            Resetar();
        }

        /// <summary>
        /// Removes the first \r within the span from "&lt;GROUP" through "&lt;/GROUP&gt;". Text
        /// outside that span is not touched.
        /// </summary>
        private string RemoverPrimeiraQuebraLinhaGroup(string arquivo)
        {
            var primeiraTag = arquivo.IndexOf("<GROUP");
            var proximaTag = arquivo.IndexOf("</GROUP>") + "</GROUP>".Length - primeiraTag;
            var entidade = new NodoEntidadeGrupo();
            var stringXML = arquivo.Substring(primeiraTag, proximaTag);
            stringXML = entidade.RemoverPrimeiraQuebraLinha(stringXML);
            arquivo = arquivo.Remove(primeiraTag, proximaTag);
            arquivo = arquivo.Insert(primeiraTag , stringXML);
            return arquivo;
        }

        private void Resetar()
        {
            ExploradorCtrl.Instance.Resetar();
        }

        /// <summary>
        /// Cuts the EXPLORERITEMCOLLECTION block out of the raw text and inserts novoValor in its
        /// place. The value is tab-reformatted first unless the reformat returns null.
        /// </summary>
        private string AtualizarGrupo(string arquivo, string novoValor)
        {
            var nodoGrupo = new Nodo();
            nodoGrupo.AbreStringXML(arquivo);
            
            var textoA = nodoGrupo.Filhos["EXPLORERITEMCOLLECTION"].SalvaStringXML();

            var primeiraRef = arquivo.IndexOf("<EXPLORERITEMCOLLECTION>");
            var proximaRef = arquivo.IndexOf("</EXPLORERITEMCOLLECTION>") + "</EXPLORERITEMCOLLECTION>".Length - primeiraRef;
            arquivo = arquivo.Remove(primeiraRef, proximaRef);
            var entidade = new NodoEntidadeGrupo();
            string nodoTabs = entidade.InserirTabsSemRemoverQuebraLinha(novoValor);
            if (nodoTabs == null)
            {
                arquivo = arquivo.Insert(primeiraRef, novoValor);
            }
            else
            {
                arquivo = arquivo.Insert(primeiraRef, nodoTabs);
            }
            return arquivo;
        }
    }
}
