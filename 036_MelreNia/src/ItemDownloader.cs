namespace MelreNia
{
    /// <summary>
    /// Um arquivo a baixar (ou copiar): o endereço, a pasta de destino e o nome com que é gravado,
    /// que sem outro nome é o último trecho do endereço. Um servidor de pacotes traz também a
    /// base, a mídia e a lista de pacotes que a atualização usa.
    /// </summary>
    public class ItemDownloader
    {
        private string m_nomeArquivo;

        public ItemDownloader()
        {
        }

        public ItemDownloader(string url, string pastaDestino)
        {
            URL = url;
            PastaDestino = pastaDestino;
        }

        public string URL { get; set; } = string.Empty;

        public string PastaDestino { get; set; } = string.Empty;

        public string NomeArquivo
        {
            get { return m_nomeArquivo ?? URL.Substring(URL.LastIndexOfAny(new[] { '/', '\\' }) + 1); }
            set { m_nomeArquivo = value; }
        }

        public string MD5 { get; set; } = string.Empty;

        public bool Downloaded { get; set; }

        public string BaseURL { get; set; } = string.Empty;

        public string RelativeURL { get; set; } = string.Empty;

        public string ProductName { get; set; } = string.Empty;

        public string PublicationName { get; set; } = string.Empty;

        public string PackagesFileName { get; set; } = string.Empty;

        public string ServerType { get; set; } = string.Empty;

        public string ComponentName { get; set; } = string.Empty;

        public int MediaID { get; set; }
    }
}
