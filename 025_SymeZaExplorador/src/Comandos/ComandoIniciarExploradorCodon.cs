/*
 * Starts the explorer by loading a library file. The folder and file names come from XML
 * attributes. The folder is resolved relative to the directory of the add-in file, and the result
 * is stored on the ExploradorCtrl singleton before Iniciar is called with the full path and
 * loading arguments.
 */
using System.IO;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Comando;
using SymeZa.VSA;

namespace SymeZa.Explorador.Comandos
{
    [IDClasseCodon("ComandoIniciarExplorador")]
    public class ComandoIniciarExploradorCodon : ComandoAbstrato
    {
        #region Campos

        [XMLAtributoString("PastaDaBiblioteca", "")]
        private string m_pastaDaBiblioteca;

        [XMLAtributoString("Arquivo", "")]
        private string m_arquivo;

        #endregion Campos

        #region Construtores

        public ComandoIniciarExploradorCodon()
        {
        }

        #endregion Construtores

        #region Propriedades

        public string PastaDaBiblioteca
        {
            // VSA variables in the configured folder text are expanded on every read. The backing
            // field itself keeps the raw text.
            get { return VSARuntime.GetRuntime().ProcessarVariaveisVSA(m_pastaDaBiblioteca); }
            set { m_pastaDaBiblioteca = value; }
        }

        public string Arquivo
        {
            get { return m_arquivo; }
            set { m_arquivo = value; }
        }

        #endregion Propriedades

        #region Métodos

        protected override object ExecutarComando()
        {
            var args = new CarregarBibliotecasDinamicasArgs();
            // The arguments receive the raw field values, not the expanded PastaDaBiblioteca.
            args.CaminhoPastaBiblioteca = m_pastaDaBiblioteca;
            args.NomeArquivoBiblioteca = m_arquivo;
            string pastaDiretorio = Path.GetDirectoryName(AddIn.Arquivo);
            // For example, if the add-in file is in C:\app and the folder expands to Libs, this
            // gives C:\app\Libs. An absolute folder would replace the add-in directory entirely,
            // as Path.Combine does.
            pastaDiretorio = Path.Combine(pastaDiretorio, PastaDaBiblioteca);
            // The folder is set on the controller before Iniciar runs.
            ExploradorCtrl.Instance.PastaDaBiblioteca = pastaDiretorio;
            ExploradorCtrl.Instance.Iniciar(Path.GetFullPath(Path.Combine(pastaDiretorio, Arquivo)), args);

            return true;
        }

        #endregion Métodos
    }
}
