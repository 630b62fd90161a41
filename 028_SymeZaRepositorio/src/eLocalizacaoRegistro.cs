/*
 * Lists the places a banco can be stored. The file service maps most of them to a folder, and
 * Registry selects a separate service.
 */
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
        Plugins,
        HKLM,
        HKCU,
        User,
        Recurso,
        GlobalUsuario,
        LocalMaquina,
        EmpresaProjeto,
        Remoto,
        TYPE_DATABASE
    }
}
