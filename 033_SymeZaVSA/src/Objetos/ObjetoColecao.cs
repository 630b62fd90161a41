using System;
using System.Collections;
using System.Collections.Generic;

namespace SymeZa.VSA.Objetos
{
    /// <summary>
    /// Dicionario de objetos
    /// </summary>
    public class ObjetoColecao
    {
        // Campos
        private Hashtable m_objetos = null;
        private List<ObjetoAbstrato> m_lista = null;

        // Construtor
        public ObjetoColecao()
        {
			// Cria a hashtable com referencia case insensitive
			m_objetos = new Hashtable(new CaseInsensitiveHashCodeProvider(), new CaseInsensitiveComparer());

            // Cria a lista
            m_lista = new List<ObjetoAbstrato>();
        }

        // Propriedade indexadora
        public ObjetoAbstrato this[string id]
        {
            get
            {
                // Eh link ?
                ObjetoAbstrato objeto = m_objetos[id] as ObjetoAbstrato;
                // A link is followed one step only. Its target is looked up directly, so a link
                // that points to another link reads null.
                if (objeto is ObjetoLink)
                    return m_objetos[(objeto as ObjetoLink).LinkTo] as ObjetoAbstrato;
                else // Nao eh link
                    return m_objetos[id] as ObjetoAbstrato;
            }
        }

        // Adiciona
        public void Add(ObjetoAbstrato objeto)
        {
            // Objeto nulo?
            if (objeto == null)
                return;

            // Adiciona no hash
            if (!m_objetos.Contains(objeto.Id))
            {
                // The hash and the list are kept in step. The list keeps insertion order, which
                // the newest-first search in ServicoVariaveis relies on.
                m_objetos.Add(objeto.Id, objeto);
                m_lista.Add(objeto);

            }
        }

        // Remove pelo Id
        public void Remove(string id)
        {
            // Possui ?
            if (m_objetos.Contains(id))
            {
                // Removes from both stores so that List and the hash stay consistent. An unknown
                // id does nothing.
                ObjetoAbstrato objeto = m_objetos[id] as ObjetoAbstrato;

                // Remove da lista
                m_lista.Remove(objeto);
                
                // Remove
                m_objetos.Remove(id);
            }
        }

        // Obtem todos os valores
        public ICollection Values
        {
            get
            {
                // Hashtable values come in no set order. Use List when order matters.
                return m_objetos.Values;
            }
        }
        // Obtem a contagem
        public int Count
        {
            // Counts hash entries, and these always match the list because both are updated
            // together.
            get { return m_objetos.Count; }
        }

        // Obtem a Lista
        public List<ObjetoAbstrato> List
        {
            get{ return m_lista; }
        }
    }
}
