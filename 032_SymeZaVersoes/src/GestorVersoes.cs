/*
 * Keeps one shared registry of product version records, filled from version nodes and searched by
 * product id. GetGestorVersoes hands out the single instance, which is created on the first call,
 * so every caller shares the same list. Callers load records through either CarregarVersaoProduto
 * overload and then look them up with BuscarVersaoProduto. The path overload only checks that the
 * file exists and builds a Nodo from it. It then hands that node to the node overload, which reads
 * the ProductInfo and ReleaseInfo children into a VersaoProduto and appends it to the list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using SymeZa.XML;

namespace SymeZa.Versoes {
    public class GestorVersoes {
        
        #region - Campos -
        
        /// <summary>
        /// Every call to GetGestorVersoes returns this same object, and with it the same list of
        /// records.
        /// </summary>
        private static GestorVersoes m_gestor;

        private List<VersaoProduto> m_versoesProdutos;
        
        #endregion
        
        #region - Construtores -

        /// <summary>
        /// Private, so the only way to get an instance is through GetGestorVersoes.
        /// </summary>
        private GestorVersoes () {

        }
        
        #endregion
        
        #region - Métodos estáticos -

        public static GestorVersoes GetGestorVersoes () {
            
            if (m_gestor == null)
                m_gestor = new GestorVersoes();
            
            return m_gestor;
        }
        
        #endregion
        
        #region - Propriedades -

        /// <summary>
        /// The list is created on first access, so loading and searching never see a null list.
        /// </summary>
        List<VersaoProduto> VersoesProdutos {
            get {
                if (m_versoesProdutos == null)
                    m_versoesProdutos = new List<VersaoProduto>();
                
                return m_versoesProdutos;
            }
        }
        
        #endregion
        
        #region - Métodos -

        public void CarregarVersaoProduto (string idProduto, string caminhoNodo) {

            // A missing file is skipped silently: nothing is added, and a later lookup for that id
            // returns null.
            if (!File.Exists(caminhoNodo))
                return ;

            Nodo nodo = new Nodo(caminhoNodo);

            CarregarVersaoProduto(idProduto, nodo);
        }

        public void CarregarVersaoProduto (string idProduto, Nodo nodo) {

            if (nodo == null) 
                return ;

            // The name comparison ignores case, so "version" is accepted too; any other root name
            // adds nothing.
            if (string.Compare(nodo.Nome, "Version", true) != 0) 
                return ;

            VersaoProduto versaoProduto = new VersaoProduto();
            versaoProduto.Id = idProduto;
            
            Nodo subnodo = nodo;

            // Each child block is optional, and when one is absent the fields it would fill keep
            // their VersaoProduto defaults.
            if (nodo.Filhos.Exists("ProductInfo")) {

                subnodo = nodo.Filhos["ProductInfo"];

                if (subnodo.Atributos.Exists("Name")) 
                    versaoProduto.Descricao = subnodo.Atributos["Name"].Valor;

            }

            if (nodo.Filhos.Exists("ReleaseInfo")) {

                subnodo = nodo.Filhos["ReleaseInfo"];

                if (subnodo.Atributos.Exists("Date")) 
                    versaoProduto.Data = subnodo.Atributos["Date"].Valor;

                if (subnodo.Atributos.Exists("Version")) 
                    versaoProduto.Versao = subnodo.Atributos["Version"].Valor;

                if (subnodo.Atributos.Exists("Revision")) 
                    versaoProduto.Revisao = subnodo.Atributos["Revision"].Valor;

                if (subnodo.Atributos.Exists("Build")) 
                    versaoProduto.Compilacao = subnodo.Atributos["Build"].Valor;

                if (subnodo.Atributos.Exists("Author")) 
                    versaoProduto.Autor = subnodo.Atributos["Author"].Valor;

                if (subnodo.Atributos.Exists("Commit")) 
                    versaoProduto.Commit = subnodo.Atributos["Commit"].Valor;

                // This is true only when the attribute reads "True" in any case, for example
                // "TRUE"; any other text gives false.
                if (subnodo.Atributos.Exists("Beta")) 
                    versaoProduto.Beta = string.Compare(subnodo.Atributos["Beta"].Valor, bool.TrueString, true) == 0;

            }
            
            // The record is appended without checking for an existing id, so loading the same
            // product twice keeps both records.
            VersoesProdutos.Add(versaoProduto);
        }

        public VersaoProduto BuscarVersaoProduto (string idProduto) {
            
            foreach (VersaoProduto versaoProduto in VersoesProdutos) {

                // The match ignores case and returns the first hit, so with duplicate ids the
                // record loaded earliest wins.
                if (string.Compare(versaoProduto.Id, idProduto, true) == 0)
                    return versaoProduto;

            }
            
            return null;
        }
        
        #endregion
        
    }
    
}
