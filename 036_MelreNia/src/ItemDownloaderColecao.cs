using System.Collections.Generic;

namespace MelreNia
{
    public class ItemDownloaderColecao : List<ItemDownloader>
    {
        /// <summary>
        /// Inclui o arquivo do endereço, gravado com o seu nome na pasta do downloader.
        /// </summary>
        public void Add(string url)
        {
            Add(new ItemDownloader(url, string.Empty));
        }
    }
}
