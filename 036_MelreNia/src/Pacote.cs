using System.IO;

namespace MelreNia
{
    /// <summary>
    /// Um pacote de uma lista de pacotes: o arquivo que lista os arquivos de uma parte da
    /// instalação, baixado compactado de Endereco e gravado na pasta da sua lista.
    /// </summary>
    public class Pacote
    {
        private string m_pasta = string.Empty;

        public string MD5 { get; set; }

        /// <summary>
        /// O caminho do pacote, relativo à pasta da lista.
        /// </summary>
        public string Arquivo { get; set; }

        public string URLRelativa { get; set; }

        /// <summary>
        /// Recebe a pasta da lista; dá o caminho do pacote nessa pasta.
        /// </summary>
        public string CaminhoCompletoArquivo
        {
            get { return Path.Combine(m_pasta, Arquivo); }
            set { m_pasta = value; }
        }

        public string Endereco { get; set; }

        /// <summary>
        /// O endereço de onde se baixam os arquivos que o pacote lista.
        /// </summary>
        public string FilesBaseURL { get; set; }

        public string ServerType { get; set; }

        /// <summary>
        /// O endereço do pacote compactado.
        /// </summary>
        public string URL
        {
            get { return Endereco.TrimEnd('/') + "/" + URLRelativa; }
        }

        /// <summary>
        /// Os arquivos do pacote são comparados com a instalação quando ele está baixado e inteiro.
        /// </summary>
        public bool Atualizar
        {
            get { return File.Exists(CaminhoCompletoArquivo) && SymeZa.MD5.MD5.CalcularStringMD5(CaminhoCompletoArquivo) == MD5; }
        }
    }
}
