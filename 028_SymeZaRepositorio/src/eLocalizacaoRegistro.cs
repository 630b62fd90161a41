namespace SymeZa.Repositorio
{
    public enum eLocalizacaoRegistro
    {
        Local,
        System,
        Program,
        Temp,
        Registry,
        LocalRoot,
        SelectedSystem,
        Plugins
    }
}
