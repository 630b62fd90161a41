using System.Reflection;
using System.Collections.Generic;

namespace SymeZa.AddIns.XML
{
    #region FieldBoxColecao
    /// <summary>
    /// Typed collection of FieldBox; null entries are ignored on Add.
    /// </summary>
    public class FieldBoxColecao : System.Collections.CollectionBase
    {
        #region Construtores

        /// <summary>
        /// Construtor da coleção de do objeto <see cref="FieldBox"/>.
        /// </summary>
        public FieldBoxColecao()
        { }

        #endregion


        #region Propriedades

        /// <summary>
        /// Obtém o <see cref="FieldBox"/> por índice.
        /// </summary>
        /// <param name="index">Índice do <see cref="FieldBox"/>.</param>
        /// <returns>O <see cref="FieldBox"/> associado <paramref name="index"/>.</returns>
        public FieldBox this[int index]
        {
            get
            {
                // Returns null if the slot holds some other type added through the base IList.
                return (this.List[index] as FieldBox);
            }
        }

        #endregion


        #region Métodos

        /// <summary>
        /// Adiciona um objeto <see cref="FieldBox"/> à coleção.
        /// </summary>
        /// <param name="fieldBox">O novo <see cref="FieldBox"/>.</param>
        public void Add(FieldBox fieldBox)
        {
            // Null is skipped silently so readers of the collection need not check each item.
            if (fieldBox == null)
            {
                return;
            }

            this.List.Add(fieldBox);
        }
        #endregion
    }
    #endregion

    #region FieldBox
    /// <summary>
    /// Pairs a reflected field with the XML attribute markers found on it; either marker may be
    /// null when the field lacks it.
    /// </summary>
    public class FieldBox
    {
        #region Propriedades

        /// <summary>
        /// Membro da C.
        /// </summary>
        FieldInfo m_fieldInfo;

        /// <summary>
        /// Obtém/defini o membro da C reprsentado pelo declarado.
        /// </summary>
        /// <value>O membro da C reprsentado pelo declarado.</value>
        /// <returns>O membro da C reprsentado pelo declarado.</returns>
        public FieldInfo FieldInfo
        {
            get
            {
                return m_fieldInfo;
            }

            set
            {
                this.m_fieldInfo = value;
            }
        }

        #region XMLAtributoString
        /// <summary>
        /// Set when the field maps to a single string XML attribute.
        /// </summary>
        XMLAtributoStringAttribute m_xmlAtributoString;
        public XMLAtributoStringAttribute XMLAtributoString
        {
            get
            {
                return m_xmlAtributoString;
            }
            set
            {
                m_xmlAtributoString = value;
            }
        }
        #endregion

        #region XMLAtributoArrayString
        /// <summary>
        /// Set when the field maps to a string array XML attribute.
        /// </summary>
        XMLAtributoArrayStringAttribute m_xmlAtributoArrayString;
        public XMLAtributoArrayStringAttribute XMLAtributoArrayString
        {
            get
            {
                return m_xmlAtributoArrayString;
            }
            set
            {
                m_xmlAtributoArrayString = value;
            }
        } 
        #endregion

        #endregion
    }
    #endregion
}
