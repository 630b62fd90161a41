/*
 * Holds the version, revision and line strings of one item, plus a CollectionBase list of such
 * items. The list can be read by position or by line, and the line match ignores case. Add skips
 * null. Remove skips null and any object that is not already in the list.
 */
using System;
using System.Collections;
namespace SymeZa.Explorador
{
	public class AtributosVersao
    {
        private string m_versao;
        public string Versao {
            get { return m_versao; }
            set { m_versao = value;}
        }
        private string m_revisao;
        public string Revisao {
            get { return m_revisao; }
            set { m_revisao = value;}
        }
        private string m_linha;
        public string Linha {
            get { return m_linha; }
            set { m_linha = value;}
        }
    }

    public class AtributosVersaoColecao : CollectionBase
    {
        public AtributosVersao this[int index] {
            get { return List[index] as AtributosVersao; }
        }

        /// <summary>
        /// Scans the list in order with a case-insensitive comparison, so "ABC" finds an item whose
        /// Linha is "abc". The first match wins, and the result is null when nothing matches.
        /// </summary>
        public AtributosVersao this[string linha] {
            get {
                foreach(AtributosVersao av in List){
                    if (String.Compare(av.Linha, linha, true) == 0){
                        return av;
                    }
                }
                return null;
            }
        }

        public void Add(AtributosVersao atributosVersao)
        {
            if (atributosVersao == null)
                return;

            List.Add(atributosVersao);
        }

        public void Remove(AtributosVersao atributosVersao)
        {
            if (atributosVersao == null)
                return;

            if (!List.Contains(atributosVersao))
                return;

            List.Remove(atributosVersao);
        }

        /// <summary>
        /// Goes through the string indexer, so it uses the same case-insensitive rule and is true
        /// only when some item's Linha matches.
        /// </summary>
        public bool Contains(String linha){
            return (this[linha] != null);
        }

	}
}
