using System.Collections.Generic;

namespace SymeZa.AddIns.XML
{
    #region PropertyBoxColecao
    public class PropertyBoxColecao : System.Collections.CollectionBase
    {
        #region Construtores

        /// <summary>
        /// Construtor da coleção de do objeto <see cref="PropertyBox"/>.
        /// </summary>
        public PropertyBoxColecao()
        { }

        #endregion


        #region Propriedades

        /// <summary>
        /// Obtém o <see cref="PropertyBox"/> por índice.
        /// </summary>
        /// <param name="index">Índice do <see cref="PropertyBox"/>.</param>
        /// <returns>O <see cref="PropertyBox"/> associado <paramref name="index"/>.</returns>
        public PropertyBox this[int index]
        {
            get
            {
                // The "as" cast yields null rather than throwing if a non-PropertyBox item reached
                // the underlying list through the base IList.
                return (this.List[index] as PropertyBox);
            }
        }

        #endregion


        #region Métodos

        /// <summary>
        /// Adiciona um objeto <see cref="PropertyBox"/> à coleção.
        /// </summary>
        /// <param name="PropertyBox">O novo <see cref="PropertyBox"/>.</param>
        public void Add(PropertyBox PropertyBox)
        {
            // Null entries are silently dropped so the indexer never hands back null for an item
            // added through this method.
            if (PropertyBox == null)
            {
                return;
            }

            this.List.Add(PropertyBox);
        }
        #endregion
    }
    #endregion
}
