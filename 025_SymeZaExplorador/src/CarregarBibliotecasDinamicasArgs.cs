/*
 * Carries a library's folder path and file name as two settable strings, with no checks.
 */
namespace SymeZa.Explorador
{
    public class CarregarBibliotecasDinamicasArgs
    {
        private string _caminhoPastaBiblioteca;

        public string CaminhoPastaBiblioteca
        {
            get { return _caminhoPastaBiblioteca; }
            set { _caminhoPastaBiblioteca = value; }
        }

        private string _nomeArquivoBiblioteca;

        public string NomeArquivoBiblioteca
        {
            get { return _nomeArquivoBiblioteca; }
            set { _nomeArquivoBiblioteca = value; }
        }
    }
}
