namespace MelreNia
{
    /// <summary>
    /// A etapa da atualização em que o downloader trabalha.
    /// </summary>
    public enum eEtapaDownload
    {
        ListaPacotes,
        Pacotes,
        Arquivos
    }
}
