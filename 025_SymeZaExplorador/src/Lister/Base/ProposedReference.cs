using SymeZa.XML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SymeZa.Explorador.Lister.Base
{
    /// <summary>
    /// Referência proposta em uma configuração da proposta.
    /// </summary>
    public class ProposedReference
    {
        #region Constants

        /// <summary>
        /// Referência proposta.
        /// </summary>
        private const string PROPOSED_REFERENCE = "PROPOSEDREFERENCE";

        /// <summary>
        /// ID.
        /// </summary>
        private const string ID = "ID";

        #endregion Constants

        #region Variables

        /// <summary>
        /// Referência.
        /// </summary>
        private string m_referenceId;

        #endregion Variables

        #region Properties

        /// <summary>
        /// Retorna ou estabelece a referência.
        /// </summary>
        public string ReferenceId
        {
            get { return m_referenceId; }
            set { m_referenceId = value; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Construtor de inicialização.
        /// </summary>
        public ProposedReference()
            : this(null)
        {
        }

        /// <summary>
        /// Construtor de inicialização.
        /// </summary>
        /// <param name="referenceId">Referência.</param>
        public ProposedReference(string referenceId)
        {
            ReferenceId = referenceId;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Carrega o objeto a partir do nodo.
        /// </summary>
        /// <param name="node">Nodo de origem.</param>
        public void LoadFromNode(Nodo node)
        {
            if (node == null) return;
            // A node with another name leaves ReferenceId unchanged.
            if (String.Compare(node.Nome, PROPOSED_REFERENCE, true) != 0) return;

            // Without an ID attribute, the current ReferenceId is kept.
            if (node.Atributos.Exists(ID))
            {
                ReferenceId = (node.Atributos[ID]).Valor;
            }
        }

        #endregion Methods

        #region Overrides

        /// <summary>
        /// Compara o objeto atual com outro.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A non-ProposedReference argument becomes null through the cast and is therefore
            // unequal, because this instance is never null.
            return (this == (obj as ProposedReference));
        }

        /// <summary>
        /// Gera o HashCode para o objeto.
        /// </summary>
        public override int GetHashCode()
        {
            // A null id hashes like the empty string.
            if (ReferenceId == null)
                return (string.Empty.GetHashCode());

            return StringComparer.CurrentCultureIgnoreCase.GetHashCode(ReferenceId);
        }

        /// <summary>
        /// Gera a string que representa o objeto.
        /// </summary>
        public override string ToString()
        {
            return ReferenceId;
        }

        #endregion Overrides

        #region Operators
        
        /// <summary>
        /// Sobrecarga do operador igual.
        /// </summary>
        public static bool operator ==(ProposedReference reference1, ProposedReference reference2)
        {
            // ReferenceEquals is used because == here would call this operator again and recurse
            // forever.
            if (ReferenceEquals(reference1, null))
            {
                if (ReferenceEquals(reference2, null))
                    return (true);

                return (false);
            }

            if (ReferenceEquals(reference2, null)) return (false);

            // Ids are compared ignoring case under the current culture, so "ab" equals "AB", and
            // two null ids are equal.
            return (String.Compare(reference1.ReferenceId, reference2.ReferenceId, true) == 0);
        }

        /// <summary>
        /// Sobrecarga do operador diferente.
        /// </summary>
        public static bool operator !=(ProposedReference reference1, ProposedReference reference2)
        {
            return !(reference1 == reference2);
        }

        #endregion Operators
    }

    /// <summary>
    /// Coleção de <see cref="ProposedReference"/>
    /// </summary>
    public class ProposedReferenceCollection : CollectionBase
    {
        #region Constants

        /// <summary>
        /// Lista de referências propostas.
        /// </summary>
        private const string PROPOSED_REFERENCES = "PROPOSEDREFERENCES";

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Construtor de inicialização.
        /// </summary>
        public ProposedReferenceCollection()
        {
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Carrega a coleção a partir do nodo.
        /// </summary>
        /// <param name="node">Nodo de origem.</param>
        public void LoadFromNode(Nodo node)
        {
            if (node == null) return;
            // Existing items are not cleared, so each load appends to them.
            if (String.Compare(node.Nome, PROPOSED_REFERENCES, true) != 0) return;

            ProposedReference objeto;
            // Every child is added, even one with another name or without ID; such an entry keeps
            // a null ReferenceId. Duplicates are not filtered.
            foreach (Nodo filho in node.Filhos)
            {
                objeto = new ProposedReference();
                objeto.LoadFromNode(filho);
                Add(objeto);
            }
        }

        #endregion Methods

        #region Members

        /// <summary>
        /// Retorna ou modifica a referência na posição especificada.
        /// </summary>
        /// <param name="index">Índice procurado.</param>
        public ProposedReference this[int index]
        {
            get { return (List[index] as ProposedReference); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adiciona uma referência para a coleção.
        /// </summary>
        /// <param name="value">Referência a ser adicionada.</param>
        public void Add(ProposedReference value)
        {
            // A null value is silently ignored rather than stored.
            if (value == null)
                return;

            List.Add(value);
        }

        /// <summary>
        /// Verifica se a referência existe na coleção.
        /// </summary>
        /// <param name="value">Referência a ser verificada.</param>
        public bool Contains(ProposedReference value)
        {
            // Matching goes through Equals, so a different instance with the same id in other
            // casing counts as present.
            return List.Contains(value);
        }

        /// <summary>
        /// Remove uma referência da coleção.
        /// </summary>
        /// <param name="value">Referência a ser removiada.</param>
        public void Remove(ProposedReference value)
        {
            // Only the first item equal by id, ignoring case, is removed. A value that is absent
            // raises ArgumentException from CollectionBase.
            List.Remove(value);
        }

        #endregion Members
    }
}
