namespace SymeZa.Explorador
{
    /// <summary>
    /// Como ServicoPegaNodo procura um nodo: só na entidade, na entidade e depois nos grupos
    /// acima dela, ou combinando (atributos e filhos únicos) ou somando (todos os filhos) o da
    /// entidade com os dos grupos.
    /// </summary>
    public enum eTipoBusca
    {
        SomenteEntidade,
        NaEntidadeNosGrupos,
        CombinarEntidadeComGrupos,
        SomarEntidadeComGrupos
    }
}
