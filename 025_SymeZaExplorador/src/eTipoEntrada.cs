namespace SymeZa.Explorador
{
    /// <summary>
    /// O tipo de uma entrada do indexador; um grupo oculto some, com tudo o que está abaixo dele.
    /// </summary>
    public enum eTipoEntrada
    {
        Entidade,
        Grupo,
        GrupoOculto
    }
}
