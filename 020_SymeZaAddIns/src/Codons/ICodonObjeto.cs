namespace SymeZa.AddIns.Codons
{
    /// <summary>
    /// Implemented by codons whose main product is an object.
    /// </summary>
    public interface ICodonObjeto
    {
        /// <summary>
        /// Retorna uma instância do objeto creado no codon
        /// </summary>
        object Objeto
        {
            get;
        }
    }
}
