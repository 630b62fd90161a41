/*
 * Orders the extensions of a collection so that each one lands after every extension it must
 * follow, using a depth-first topological sort. Fabricar first builds, for each ID, the list of
 * IDs that must come before it, drawn from both DepoisDe and AntesDe. It then visits the IDs in
 * collection order: each visit places all unvisited predecessors first and then the extension
 * itself. The visited table, predecessor lists, result array and write position are kept as
 * fields, so one instance serves one run.
 */
using System.Collections;

namespace SymeZa.AddIns
{
    public class ArrayExtensaoColecaoOrdenadaFactory
    {
        private ExtensaoColecao m_colecao;

        private Hashtable m_visitados;

        private string[] m_ids;

        /// <summary>
        /// Maps each ID to an ArrayList of IDs that must appear before it in the result.
        /// </summary>
        private Hashtable m_precedentes;

        private Extensao[] m_produto;

        /// <summary>
        /// Stays at -1 until first read; the getter turns it into 0 when a collection exists.
        /// </summary>
        private int m_posicaoTrabalho = -1;

        public ArrayExtensaoColecaoOrdenadaFactory(ExtensaoColecao colecao)
        {
            m_colecao = colecao;
        }

        private ExtensaoColecao Colecao
        {
            get
            {
                return m_colecao;
            }
        }

        private Hashtable Visitados
        {
            get
            {
                if (m_visitados == null)
                {
                    Visitados_Iniciar();
                }
                return m_visitados;
            }
        }

        private string[] Ids
        {
            get
            {
                if (m_ids == null)
                {
                    m_ids = new string[Colecao.Count];
                    for (int i = 0; i < Colecao.Count; i++)
                    {
                        m_ids[i] = Colecao[i].ID;
                    }
                }
                return m_ids;
            }
        }

        private void Visitados_Iniciar()
        {
            if (Colecao == null)
            {
                m_visitados = new Hashtable(0);
                return;
            }
            else
            {
                m_visitados = new Hashtable(Colecao.Count);
                for (int i = 0; i < Colecao.Count; i++)
                {
                    m_visitados[Colecao[i].ID] = false;
                }
            }
        }

        private Hashtable Precedentes
        {
            get
            {
                if (m_precedentes == null)
                {
                    Precedentes_Iniciar();
                }
                return m_precedentes;
            }
        }

        private void Precedentes_Iniciar()
        {
            if (Colecao == null)
            {
                m_precedentes = new Hashtable(0);
                return;
            }
            else
            {
                m_precedentes = new Hashtable(Colecao.Count);
                for (int i = 0; i < Colecao.Count; i++)
                {
                    m_precedentes[Colecao[i].ID] = new ArrayList();
                }
            }
        }

        public Extensao[] Produto
        {
            get
            {
                if (m_produto == null && Colecao != null)
                {
                    m_produto = new Extensao[Colecao.Count];
                }
                return m_produto;
            }
        }

        public int PosicaoTrabalho
        {
            get
            {
                if (m_posicaoTrabalho == -1 && Colecao != null)
                {
                    m_posicaoTrabalho = 0;
                }
                return m_posicaoTrabalho;
            }
            set
            {
                m_posicaoTrabalho = value;
            }
        }

        private void MontarPrecedentes_ProcessarDepoisDe(Extensao extensao)
        {
            if (extensao.DepoisDe != null)
            {
                for (int i = 0; i < extensao.DepoisDe.Length; i++)
                {
                    // The list receives every DepoisDe entry, including IDs absent from the
                    // collection; those are filtered out later because JaFoiVisitado reports
                    // unknown IDs as visited.
                    if (Precedentes.Contains(extensao.ID))
                    {
                        ((ArrayList) Precedentes[extensao.ID]).Add(extensao.DepoisDe[i]);                        
                    }
                }
            }
        }

        private void MontarPrecedentes_ProcessarAntesDe(Extensao extensao)
        {
            if (extensao.AntesDe != null)
            {
                for (int i = 0; i < extensao.AntesDe.Length; i++)
                {
                    // The reverse relation: an extension that must come before X is stored in X's
                    // list, but only when X is in the collection.
                    if (Precedentes.Contains(extensao.AntesDe[i]))
                    {                   
                        ((ArrayList)Precedentes[extensao.AntesDe[i]]).Add(extensao.ID);
                    }
                }
            }
        }

        private void MontarPrecedentes()
        {
            // Example: A has DepoisDe {B} and C has AntesDe {A}, which gives Precedentes[A] = [B,
            // C]. Visiting A then yields B, C, A.
            for (int i = 0; i < Colecao.Count; i++)
            {
                MontarPrecedentes_ProcessarDepoisDe(Colecao[i]);
                MontarPrecedentes_ProcessarAntesDe(Colecao[i]);
            }
        }

        private void EfetuarVisitas()
        {
            for (int i = 0; i < Ids.Length; i++)
            {
                if (!JaFoiVisitado(Ids[i]))
                {
                    Visitar(Ids[i]);
                }
            }
        }

        private void Visitar(string id)
        {
            // Marking the ID before recursing keeps a cycle from recursing forever; the cycle is
            // simply broken at the first ID met again.
            Visitados[id] = true;
            foreach (string item in (ArrayList)Precedentes[id])
            {
                if (!JaFoiVisitado(item))
                {
                    Visitar(item);
                }
            }
            // Writing happens after all predecessors are placed, so positions fill in dependency
            // order from index 0 upward.
            Produto[PosicaoTrabalho++] = Colecao[id];
        }

        private bool JaFoiVisitado(string id)
        {
            // An ID missing from the table counts as visited, so references to extensions outside
            // the collection are skipped.
            if (Visitados[id]==null)
            {
                return true;
            }
            return (bool)Visitados[id];
        }

        public Extensao[] Fabricar()
        {
            if (Colecao == null)
            {
                return null;
            }
            // A second call finds every ID already visited and returns the same array unchanged.
            MontarPrecedentes();
            EfetuarVisitas();
            return Produto;
        }
    }
}
