/*
 * Builds VSAHost instances from one-line macros, script text, script files, saved compiled images,
 * or lists of macro strings. Text sources are wrapped in a VB class with fixed Option and Imports
 * headers. When the context offers IProvedorAliases, the text is rewritten by the alias Parser. It
 * then becomes the only code item of a new host under the MacroScript namespace. Macro hosts are
 * cached by their corrected code, so repeating a macro reuses the same host and engine.
 */
using System;
using SymeZa.VSA.Aliases;
using Microsoft.Vsa;
using Prilavel.RubyMath.Expressions;

namespace SymeZa.VSA
{
    /// <summary>
    /// Implementa aspectos de Factory
    /// </summary>
    public class VSAHostFactory
    {
        private VSAHostFactory()
        {
        }
        public VSAHostFactory(IContext serviceProvider) : this()
        {
            ServiceProvider = serviceProvider;
        }
        private string CodigoImports
        {
            get
            {
                // This is the VB header shared by generated scripts; Option Strict Off allows
                // late-bound calls on Object values such as arg in the list script.
                return "Option Strict Off\n" +
                    "Option Explicit Off\n" +
                    "Imports System\n" +
                    "Imports System.Windows.Forms\n";
            }
        }
        IContext m_serviceProvider;
        public IContext ServiceProvider
        {
            get
            {
                return m_serviceProvider;
            }
            set
            {
                m_serviceProvider = value;
            }
        }       
        SymeZa.VSA.DicionarioHosts.EntradaHostColecao m_hostsMacro;
        private SymeZa.VSA.DicionarioHosts.EntradaHostColecao HostsMacro
        {
            get
            {
                if (m_hostsMacro == null)
                {
                    m_hostsMacro = new SymeZa.VSA.DicionarioHosts.EntradaHostColecao();
                }
                return m_hostsMacro;
            }
        }
        public VSAHost FabricarMacro(string macro)
        {
            // Uma macro é uma função de uma linha que retorna um valor    
            // Caso a macro comece com o caractere "=", trocaremos o caractere por "return".

            // foi feito isto, pois endereços como esta chamada no Microsoft Office podem ser executadas no VBA
            // mas precisariam ser alterados para executar no VSA:
            // =Application.ActiveDocument.SelectedCells.Count

            string codigo = CorrigirCodigoMacro(macro);

            //verificar se ja existe Host com mesmo nome
            if (HostsMacro[codigo] != null)
            {
                // The cache key is the corrected code, so "=1+1" and "return 1+1" map to the same
                // host.
                return HostsMacro[codigo].VSAHost;
            }

            // For "=Application.X" the class holds Function Main() as Object with the body return
            // Application.X, so Executar() with no names reaches Main as the first declared
            // method.
            string script = CodigoImports +
                "\nClass Script\n" +
                "\t Function Main() as Object\n" +
                "\t\t " + codigo + "\n" + 
                "  End Function\nEnd Class";
            
            VSAHost host = FabricarScript(script);
            
            if (host != null)
            {
               // FabricarScript always returns a new host, so every new macro gets cached.
               HostsMacro.Add(codigo, host);
            }
            return host;
        }
        private string CorrigirCodigoMacro(string macro)
        { 
           string codigo = macro;
           if (macro.StartsWith("="))
           {
              // Only a leading = is replaced, so "=2*3" becomes "return 2*3"; text without it is
              // used verbatim as the function body.
              return "return " + macro.Substring(1);
           }
           return codigo;
        }
        public VSAHost FabricarScript(string script)
        {
            string codigo = script;

            // Without an alias provider the script is used unchanged; with one, the Parser
            // rewrites it using the provider's aliases before it reaches the engine.
            IProvedorAliases aliasProvider = ServiceProvider.GetService(typeof(IProvedorAliases)) as IProvedorAliases;
            if (aliasProvider != null)
            {
                Parser p = new Parser();
                codigo = p.Parse(codigo, aliasProvider.Aliases);
            }
            
            // Each call creates a new host and engine; no caching happens at this level.
            VSAHost vsaHost = new VSAHost("MacroScript", ServiceProvider);
            vsaHost.CriarCodeItem(codigo);
            return vsaHost;
        }
        public VSAHost FabricarDoArquivo(string nomeDoArquivo)
        {
            // A missing or unreadable file gives null rather than an exception.
            if (!System.IO.File.Exists(nomeDoArquivo))
            {
                return null;
            }
            string script;
            try
            {
                // Open the file for reading
                System.IO.StreamReader sr = System.IO.File.OpenText(nomeDoArquivo);
                script = sr.ReadToEnd();
                sr.Close();
            }
            catch
            {
                return null;
            }
            return FabricarScript(script);
        }

        public VSAHost FabricarDoPE(string arquivoPE)
        {
            VSAHost vsaHost = new VSAHost("MacroScript", ServiceProvider);

            System.IO.FileStream fileStream = null;
            System.IO.BinaryReader binaryReader = null;

            try
            {
                // The whole file is read as the compiled image and stored on the engine site as
                // PE, then an empty code item is registered; reading VSAEngine here creates the
                // engine.
                fileStream = new System.IO.FileStream(arquivoPE, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                binaryReader = new System.IO.BinaryReader(fileStream);
                (vsaHost.VSAEngine.Site as VSASite).PE = binaryReader.ReadBytes((int)fileStream.Length);
                vsaHost.CriarCodeItem("");
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e.ToString());
                return null;
            }
            finally
            {
                if (binaryReader != null)
                {
                    binaryReader.Close();
                }
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }

            return vsaHost;
        }

        public VSAHost FabricarScriptComArrayList(System.Collections.ArrayList arrayList)
        {   
            string script = CodigoImports +
                "\nClass ScriptArrayList\n" +
                "\t Function ExecutarItem(arg As Object) As Object \n" +
                "\t   If (TypeOf arg Is String) Then \n";

            // Each string becomes an If line that compares arg with the literal, doubling quotes
            // for VB. An entry starting with = returns its expression, and other entries run as a
            // statement. For example, "=1+2" yields If (arg.Equals("=1+2")) Then Return 1+2.
            // Non-string entries are skipped.
            for (int i = 0; i < arrayList.Count; i++)
            {
                if (arrayList[i] is String)
                {
                    string executar = arrayList[i] as String;



                    if (executar.StartsWith("="))
                    {
                        script += "      if (arg.Equals( \"" + executar.Replace("\"","\"\"") + "\" )) Then Return " + executar.Substring(1) + "\n";
                    }
                    else
                    {
                        script += "      if (arg.Equals( \"" + executar.Replace("\"", "\"\"") + "\" )) Then " + executar + "\n";
                    }
                }
            }
            // Unmatched or non-string arguments fall through to Return Nothing.
            script += "\t   End If \n    Return Nothing\n  End Function\nEnd Class";
            return FabricarScript(script);
        }

    }
}
