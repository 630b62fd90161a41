using System;
using System.Collections.Generic;
using SymeZa.XML;

namespace SymeZa.Explorador
{
    /// <summary>
    /// Os itens de um grupo, na ordem do EXPLORERITEMCOLLECTION do arquivo dele: cada EXPLORERITEM
    /// do tipo "group" vira um GrupoExp (que carrega os seus próprios itens), os demais, entidades.
    /// Um item que não carregou (o seu arquivo falta) fica de fora.
    /// </summary>
    public class ItemExploradorCollection : IEnumerable<ItemExplorador>
    {
        private readonly List<ItemExplorador> m_itens = new List<ItemExplorador>();

        public ItemExploradorCollection(Nodo nodoColecao, GrupoExp pai)
        {
            if (nodoColecao == null)
            {
                return;
            }
            foreach (Nodo nodo in nodoColecao.Filhos)
            {
                if (!Str.Compara(nodo.Nome, "EXPLORERITEM"))
                {
                    continue;
                }
                ItemExplorador item = Str.Compara(nodo.Atributos["TYPE"].Valor, "group")
                    ? (ItemExplorador) new GrupoExp(nodo, pai)
                    : new EntidadeExp(nodo, pai);
                if (item.Nome != null)
                {
                    m_itens.Add(item);
                }
            }
        }

        public int Count
        {
            get { return m_itens.Count; }
        }

        public ItemExplorador this[int indice]
        {
            get { return m_itens[indice]; }
        }

        public bool ContainsKey(string id)
        {
            return m_itens.Exists(item => Str.Compara(item.Id, id));
        }

        public int IndexOf(ItemExplorador item)
        {
            return m_itens.IndexOf(item);
        }

        public IEnumerator<ItemExplorador> GetEnumerator()
        {
            return m_itens.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
