namespace SymeZa.AddIns.Codons
{
    /// <summary>
    /// Interface de codons que possuem codons filhos.
    /// </summary>
    public interface IComCodonsFilhos
    {
        #region Propriedades

        /// <summary>
        /// Sub-Codons
        /// </summary>
        CodonColecao CodonsFilhos
        {
            get;
            set;
        }
        #endregion
    }
}
