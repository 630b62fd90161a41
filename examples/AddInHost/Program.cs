using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SymeZa.AddIns;
using SymeZa.AddIns.Codons;
using SymeZa.Comando;
using SymeZa.VSA;

namespace AddInHost
{
    /// <summary>
    /// Does the host program's part for the add-in platform: sets the folders that the platform reads
    /// from the VSA runtime, loads the add-ins of the system and program folders, indexes them, and
    /// runs the codons whose paths it is given ("arvore" shows the extension tree).
    /// Usage: AddInHost.exe folder [path | arvore | name=value]...
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string pasta = Path.GetFullPath(args[0]);
            string dados = Path.Combine(Path.GetTempPath(), "AddInHost");
            // The product's installer creates this folder; VSARuntime would give it an ACL that Mono cannot set.
            Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Symeza"));

            VSARuntime runtime = VSARuntime.GetRuntime();
            runtime.SetarObjetoComInstancia("PastaPrograma", Path.Combine(pasta, "Program"));
            runtime.SetarObjetoComInstancia("PastaAddIns", Path.Combine(pasta, "Program", "AddIns"));
            runtime.SetarObjetoComInstancia("PastaSistema", Path.Combine(pasta, "System"));
            runtime.SetarObjetoComInstancia("PastaAddInsSistema", Path.Combine(pasta, "System", "AddIns"));
            runtime.SetarObjetoComInstancia("DynamicLibrariesFolder", Path.Combine(pasta, "Libraries"));
            runtime.SetarObjetoComInstancia("PastaLocal", Path.Combine(dados, "Local"));
            runtime.SetarObjetoComInstancia("PastaTemp", Path.Combine(dados, "Temp"));
            runtime.SetarObjetoComInstancia("PastaBin", AppDomain.CurrentDomain.BaseDirectory);
            GestorRuntime.GetGestorRuntime().PastaAssemblies = AppDomain.CurrentDomain.BaseDirectory;
            // What the catalog explorer (025) reads: the folders under their other names, the tags'
            // folder, whether this is a catalog and its catalog is locked, and the open document.
            runtime.SetarObjetoComInstancia("SystemFolder", Path.Combine(pasta, "System"));
            runtime.SetarObjetoComInstancia("LocalFolder", Path.Combine(dados, "Local"));
            runtime.SetarObjetoComInstancia("TagsFolder", Path.Combine(pasta, "System", "Tags"));
            runtime.SetarObjetoComInstancia("IsCatalog", false);
            runtime.SetarObjetoComInstancia("CadastroBloqueado", true);
            runtime.SetarObjetoComInstancia("DocumentoAtual", new Documento());
            // Where the explorer's listers write (Lister.vb hands it in).
            runtime.SetarObjetoComInstancia("SaidaLister", new SaidaLister());

            GestorAddIns gestor = GestorAddIns.GetGestorAddIns();
            gestor.CarregarAddIns(runtime.ObterInstanciaObjeto("PastaAddInsSistema") as string);
            gestor.CarregarAddIns(runtime.ObterInstanciaObjeto("PastaAddIns") as string);
            gestor.SetarAddins();
            // The shortcuts of the current language, that the main window's key presses run.
            GestorComandos.GetGestorComandos().GestorAtalhos.CarregarAtalhos();

            for (int i = 1; i < args.Length; i++)
            {
                if (args[i] == "arvore")
                {
                    gestor.MostrarTreeViewExtensoes();
                    continue;
                }
                if (args[i].Contains("="))
                {
                    // nome=valor sets a VSA object (the explorer's scripts read "Selecao", for instance).
                    runtime.SetarObjetoComInstancia(args[i].Substring(0, args[i].IndexOf('=')), args[i].Substring(args[i].IndexOf('=') + 1));
                    continue;
                }
                ICodon codon = gestor.CarregarCodon(args[i]);
                object resultado = codon is ComandoAbstrato ? gestor.ExecutarCodon(args[i])
                    : codon is ICodonObjeto ? (codon as ICodonObjeto).Objeto : codon;
                Console.WriteLine(args[i] + " = " + (resultado ?? "(nulo)"));
            }
            // A window that a command left open (the entity editor) is used until it closes.
            while (Application.OpenForms.Cast<Form>().Any(janela => janela.Visible))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return 0;
        }
    }
}
