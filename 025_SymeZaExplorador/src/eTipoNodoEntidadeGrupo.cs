namespace SymeZa.Explorador
{
    /// <summary>
    /// O tipo do EXPLORERITEM que NodoEntidadeGrupo inclui num arquivo de grupo; o nome é o valor
    /// do atributo TYPE.
    /// </summary>
    public enum eTipoNodoEntidadeGrupo
    {
        entity,
        group
    }
}
