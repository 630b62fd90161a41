/*
 * Copies an entity file next to itself under a new numbered ID and registers the copy in the
 * parent group. Clonar reads the entity both as a Nodo and as raw text, then strips any "(n)" from
 * NAME. It picks a free ID and file name through ObterNomeArquivo and ObterIDValido, which share
 * PartesNome, NroClone and Id. Only the opening ENTITY tag of the raw text is rewritten. The new
 * file is written, and NodoEntidadeGrupo.AtualizarGrupo inserts the copy after the original. The
 * library cache is cleared, and the explorer reset, both before and after.
 */
using System;
using System.Text.RegularExpressions;
using SymeZa.VSA;
using SymeZa.Utilitarios;
using SymeZa.XML;
using System.Globalization;

namespace SymeZa.Explorador.Personalizacao
{
    public class ClonarEntidade
    {
        private string[] m_partesNome;
        private string m_id;
        /// <summary>
        /// Starts at 1. The plain-name branch of ObterNomeArquivo does not reset it, so a reused
        /// instance continues from the last number it reached.
        /// </summary>
        private int m_nroClone = 1;

        private ExploradorCtrl Explorador { get { return ExploradorCtrl.GetExploradorCtrl(); } }
        private string[] PartesNome { get { return m_partesNome; } set { m_partesNome = value; } }
        private string Id { get { return m_id; } set { m_id = value; } }
        private int NroClone { get { return m_nroClone; } set { m_nroClone = value; } }

        public ClonarEntidade()
        {
        }

        public void Clonar(ItemExplorador item)
        {
            if (item == null)
                return;
            var entidade = new NodoEntidadeGrupo(item);
            var nodoEntidade = new Nodo(
        System.IO.Path.Combine(entidade.PastaArquivo, entidade.Arquivo));

            string arquivo = entidade.CarregarArquivo(System.IO.Path.Combine(entidade.PastaArquivo, entidade.Arquivo));

            // Clears cached library files and resets the explorer before the copy is made.
            ExcluirResetarCacheBibliotecas();

            RetirarNumeroClone(nodoEntidade);

            string nomeArquivo = ObterNomeArquivo(item);

            var nameAtributo = nodoEntidade.Atributos["NAME"];
            // Example: NAME "Mesa" with NroClone 1 becomes "Mesa(1)".
            nameAtributo.Valor = nameAtributo.Valor + "(" + this.NroClone + ")";
            string nodo = nodoEntidade.SalvaStringXML();
            int primeiraRef = nodo.IndexOf("<ENTITY");
            // Length runs from "<ENTITY" through the first ">" after it. Only the opening tag is
            // taken from the serialization, and it replaces the same tag in the original text.
            int proximaRef = System.Convert.ToInt32(nodo.IndexOf(">", primeiraRef)) + ">".Length - primeiraRef;
           
            nodo = nodo.Substring(primeiraRef, proximaRef);
            arquivo = AtualizarName(arquivo, nodo);

            var arqAtualizar = System.IO.Path.Combine(entidade.PastaArquivo,nomeArquivo);
            using (var fileStream = (new System.IO.FileStream(arqAtualizar, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None)))
            {
                using (var streamWriter = (new System.IO.StreamWriter(fileStream, System.Text.Encoding.UTF8)))
                {
                    streamWriter.Write(arquivo);
                }
            }
        
            // Id was set by ObterNomeArquivo. The new entry goes right after item.Def in the
            // group.
            entidade.AtualizarGrupo(Id, eTipoNodoEntidadeGrupo.entity, item.Def);
            ExcluirResetarCacheBibliotecas();
        }

        /// <summary>
        /// Removes the first "(digits)" from NAME. For example, "Mesa(2)" becomes "Mesa", so the
        /// later suffix does not stack.
        /// </summary>
        private void RetirarNumeroClone(Nodo nodo)
        {
            var regex = new Regex(@"\([0-9]+\)");
            bool achouC = regex.Match(nodo.SalvaStringXML()).Success;
            
            if (!achouC)
                return;
            var achou = nodo.Atributos["NAME"].Valor;
            achou = achou.Remove(regex.Match(nodo.Atributos["NAME"].Valor).Index, regex.Match(nodo.Atributos["NAME"].Valor).Length);
            nodo.Atributos["NAME"].Valor = achou;
        }

        /// <summary>
        /// Replaces the first opening ENTITY tag in the raw text with novoValor. All other text and
        /// formatting stay as read.
        /// </summary>
        private string AtualizarName(string arquivo, string novoValor)
        {
            var primeiraRef = arquivo.IndexOf("<ENTITY");
            var proximaRef = System.Convert.ToInt32(arquivo.IndexOf(">", primeiraRef)) + ">".Length - primeiraRef;
            arquivo = arquivo.Remove(primeiraRef, proximaRef);
            arquivo = arquivo.Insert(primeiraRef, novoValor);
            return arquivo;
        }

        /// <summary>
        /// Deletes files under PastaLocal\Cache whose names contain "Bibliotecas". It always resets
        /// the explorer in finally.
        /// </summary>
        private void ExcluirResetarCacheBibliotecas()
        {
            var caminhoLocal = VSARuntime.GetRuntime().ObterInstanciaObjeto
                             ("PastaLocal");
            var cacheDestino = System.IO.Path.Combine(caminhoLocal.ToString(), "Cache");
            var dirInfo = new System.IO.DirectoryInfo(cacheDestino);
            try
            {
                foreach (var fileInfo in dirInfo.GetFiles())
                {
                    if (
                        CultureInfo.InvariantCulture.CompareInfo.IndexOf
                            (fileInfo.Name, 
                            "Bibliotecas",
                             CompareOptions.IgnoreCase) >= 0)
                    {
                        fileInfo.Delete();
                    }
                }
            }
            catch (Exception erro)
            {
                var dialogoErro = new DialogoErro("Excluindo Cache Bibliotecas",string.Empty, string.Empty, erro, null);
            }
            finally
            {
                 Resetar();
            }
        }

        private void Resetar()
        {
            ExploradorCtrl.Instance.Resetar();
        }

        /// <summary>
        /// Example: Def "Mesa.entity" splits into ["Mesa", "entity"] and gives "Mesa(1).entity"
        /// when Mesa(1) is free. Def "Mesa(1).entity" splits on '(', ')' and '.' into ["Mesa", "1",
        /// "", "entity"], so NroClone becomes 2 and the name "Mesa(2).entity". PartesNome is set
        /// before ObterIDValido, which depends on it.
        /// </summary>
        private string ObterNomeArquivo(ItemExplorador item)
        {
             var regex = new Regex(@"\([0-9]+\)");
            
            string nomeArquivo = null;
            bool achando = false;
            if (regex.Match(item.Def).Success)
            {
                achando = true;
            }
            if (achando)
            {
                PartesNome = item.Def.Split('(', ')', '.');
                if (PartesNome == null)
                    return null;
                NroClone = Convert.ToInt32(PartesNome[1]);
                if (NroClone >= 1)
                {
                    NroClone = NroClone + 1;
                }
                Id = ObterIDValido(PartesNome[0] + "(" + NroClone + ")");
                nomeArquivo = Id + "." + PartesNome[3];
                
                return nomeArquivo;
            }
            PartesNome = item.Def.Split('.');
            if (PartesNome == null)
                return null;
            Id = ObterIDValido(PartesNome[0] + "(" + NroClone + ")");
            nomeArquivo = Id + "." + PartesNome[1];
            return nomeArquivo;
        }

        /// <summary>
        /// Raises NroClone until Indexador has no path for PartesNome[0] + "(n)". The returned ID
        /// is therefore unused at the time of the call.
        /// </summary>
        private string ObterIDValido(string id)
        {
            while (Indexador.Instance.ObterCaminho(id) != null)
            {
                NroClone = NroClone + 1;
                id = PartesNome[0] + "(" + NroClone + ")";
            }
            return id;
        }

    }
}
