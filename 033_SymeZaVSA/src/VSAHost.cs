/*
 * Wraps a script engine that is built on demand by VSAEngineFactory, compiles and runs its single
 * code item, then uses reflection to find a type and method in the produced assembly and invoke
 * it. Every Executar overload funnels into the three-argument one. That overload first resolves
 * bindings (reset, uncache, compile, run), then creates the class instance and invokes the method.
 * When names are null it falls back to the first user type and its first declared method. The
 * engine is created lazily from the namespace and context given to the constructor. Failures go to
 * DialogoErro and reach callers as a null result or false.
 */
using System;
using Microsoft.Vsa;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using SymeZa.Utilitarios;
using Prilavel.RubyMath.Expressions;

namespace SymeZa.VSA
{
    public class VSAHost
    {
        /// <summary>
        ///  A ordem de inicialização é importante, o nameSpace deve ser atribuído antes do VSAEngiene
        /// </summary>
        /// <param name="nameSpace"></param>
        public VSAHost(string nameSpace, IContext serviceProvider)
        {
            // The namespace is stored before anything reads VSAEngine, because the lazy getter
            // hands it to the engine factory.
            this.m_nameSpace = nameSpace;
            this.m_serviceProvider = serviceProvider;
        }

        /// <summary>
        /// não pode vir algo como Canvas.My.MyComputer nomeEspaco = Canvas.My 
        ///O correto é passar apenas o namspace inicial Canvas
        /// </summary>
        string m_nameSpace;
        public string NameSpace
        {
            get { return m_nameSpace; }
        }

        IContext m_serviceProvider;
        public IContext ServiceProvider
        {
            get { return m_serviceProvider; }
        }

        IVsaEngine m_vsaEngine;
        public IVsaEngine VSAEngine
        {
            get
            {
                // The engine is created on first access and then reused, so every caller of this
                // host shares one engine.
                if (m_vsaEngine == null)
                {
                    IniciarVSAEngine();
                }
                return m_vsaEngine;
            }
        }

        IVsaCodeItem m_codeItem;
        internal IVsaCodeItem CriarCodeItem(string codigo)
        {
            // Only the first call creates the item named Script and stores its source; later calls
            // return that same item and ignore the new codigo argument.
            if (m_codeItem == null)
            {
                m_codeItem = (IVsaCodeItem)VSAEngine.Items.CreateItem("Script", VsaItemType.Code, VsaItemFlag.Class);
                m_codeItem.SourceText = codigo;
            }
            return m_codeItem;
        }

        /// <summary>
        /// Executa o primeiro metodo do primeiro tipo do script
        /// </summary>
        /// <returns></returns>
        public object Executar()
        { 
            // Casting null to string selects the Executar(string) overload, since a bare null
            // would be ambiguous with Executar(object[]).
            return Executar((string)null); 
        }
        /// <summary>
        ///  Método informado
        /// </summary>
        /// <param name="metodo"></param>
        /// <returns></returns>
        public object Executar(string metodo)
        { 
            return Executar(metodo, null); 
        }
        /// <summary>
        /// Executa o primeiro metodo do primeiro tipo do script com os argumentos informados, por meio de reflection
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public object Executar(object[] args)
        {
            return Executar(null, args);
        }
        /// <summary>
        /// Executa um metodo com um array de parametros ( a função invoke faz isto)
        /// </summary>
        /// <param name="metodo"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public object Executar(string metodo, object[] args)
        {
            // A null class name means the first user type is chosen when the call runs.
            return Executar(null, metodo, args);
        }
        private string EncontrarPrimeiroTipoUsuario()
        {
            Assembly assembly = VSAEngine.Assembly;
            // With no assembly there is nothing to search, and callers treat null as no type
            // found.
            if (assembly == null)
            {
                return null;
            }
            Type[] types = assembly.GetTypes();
            for (int i = 0; i < types.Length; i++)
            {
                // Types whose names start with an underscore, and types under a .My. namespace
                // segment, are skipped. For Canvas._Helper, Canvas.My.MyComputer and Canvas.Script
                // in that order, the result is Canvas.Script.
                if (!types[i].Name.StartsWith("_"))
                {
                    string tipo = types[i].Namespace + "." + types[i].Name;
                    if (!tipo.Contains(".My."))
                    {
                        return types[i].Namespace + "." + types[i].Name;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Encontra o primeiro método declarado no próprio tipo
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private MethodInfo EncontrarPrimeiroMetodo(Type type)
        {
            // GetMethods returns public methods including inherited ones such as ToString, so only
            // methods the type declares itself are kept; the first in the returned array wins, and
            // reflection does not guarantee that order.
            MethodInfo[] methods = type.GetMethods();
            for (int i = 0; i < methods.Length; i++)
            {
                if (methods[i].DeclaringType.Equals(type))
                {
                    return methods[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Defaults to true, so every execution recompiles and reruns the engine unless a caller
        /// turns this off.
        /// </summary>
        bool m_deveResolverBindings = true;
        public bool DeveResolverBindings
        {
            get { return m_deveResolverBindings; }
            set { m_deveResolverBindings = value; }
        }
        
        public object ObterObjetoBase()
        {
            // Bindings are resolved first so the assembly is current; the first user type is
            // instantiated and no method is called.
            if (!ResolverBindings()) return null;
            return Executar_InstanciarObjeto(EncontrarPrimeiroTipoUsuario());

        }
        public object Executar(string classe, string metodo, object[] args)
        {
            object ret = null;
            // When rebuilding fails, the code item's source text, if one exists, is passed to the
            // error dialog along with the stage description.
            if (!ResolverBindings())
            {
                //precisa resolver bindings, mas ocorreu problema
                if (m_codeItem != null)
                {
                    DialogoErro erro = new DialogoErro("Executar metodo", "Resolvendo bindings", m_codeItem.SourceText);
                }
                else
                {
                    DialogoErro erro = new DialogoErro("Executar metodo", "Resolvendo bindings", null);
                }

                return null;
            }
            
            //Instanciar Objeto
            object objeto = Executar_InstanciarObjeto(classe);
            if (objeto == null)
            {
                return null;
            }

            //Obter Metodo
            MethodInfo methodInfo = Executar_EncontrarMetodo(metodo, objeto.GetType());
            
            if (methodInfo == null)
            {
                return null;
            }
            
            //Invocar
            try
            {
                // args is passed straight through: a null array fits a parameterless method, while
                // a count or type mismatch, or an exception inside the script, lands in the catch
                // and yields null.
                ret = methodInfo.Invoke(objeto, args);
            }
            catch (Exception e)
            {
                new DialogoErro("Erro ao executar método: " + metodo, null, null, e).Show();
                
            }
            return ret;
        }
        private MethodInfo Executar_EncontrarMetodo(string metodo, Type type)
        {
            MethodInfo methodInfo;
            if (metodo == null)
            {
                methodInfo = EncontrarPrimeiroMetodo(type);
            }
            else
            {
                // When overloads share the name, GetMethod throws AmbiguousMatchException, which
                // propagates to the caller of Executar.
                methodInfo = type.GetMethod(metodo);
            }
            if (methodInfo == null)
            {
                new DialogoErro("Erro ao tentar encontrar método " + metodo, null, null, null);
            }
            return methodInfo;
        }

        public bool Compilar()
        {
            try
            {
                // Exceptions are swallowed, and IsCompiled is returned instead, so callers learn
                // success from the return value.
                VSAEngine.Compile();
            }
            catch (Exception)
            {
                // isto pode ocorrer, pois nem todo Engiene pode compilar,
                // mas pode executar como o host.
            }
            return VSAEngine.IsCompiled;
        }
        private bool ResolverBindings()
        {
            // The rebuild happens when the engine is already running or the flag is set; otherwise
            // the existing assembly is used as is and true is returned.
            if (VSAEngine.IsRunning || DeveResolverBindings) // quando está no modo HOST, isto sempre fica RUNNING
            {
                Cursor cursorForm = null;
                // The main form is looked up by name in the runtime so a wait cursor can show
                // during the rebuild; the finally block restores the saved cursor on every path.
                Form form = VSARuntime.GetRuntime().ObterInstanciaObjeto("formularioPrincipal") as Form;
                if (form != null)
                {
                    cursorForm = form.Cursor;
                    form.Cursor = Cursors.WaitCursor;
                }


                // Reset and RevokeCache come before Compilar so that Run loads a freshly compiled
                // assembly rather than the state left by the previous run.
                VSAEngine.Reset();
                VSAEngine.RevokeCache();
                Compilar();
                try
                {
                    // Compilar's result is not checked here, so Run decides whether execution can
                    // proceed, and its exceptions are reported below.
                    VSAEngine.Run();
                }
                catch (VsaException vsaEx)
                {
                    // Builds a multi-line report from whichever exception fields are non-null,
                    // ending with IsCompiled and IsDirty to show how far the build got.
                    string textoErro = "";
                    if (vsaEx.Message != null)
                    {
                        textoErro += "Message: " + vsaEx.Message + "\n";
                    }

                    if (vsaEx.HelpLink != null)
                    {
                        textoErro += "Helplink: " + vsaEx.HelpLink + "\n";
                    }

                    if (vsaEx.Source != null)
                    {
                        textoErro += "Source: \n" + vsaEx.Source + "\n";
                    }

                    if (vsaEx.TargetSite != null)
                    {
                        textoErro += "TargetSite: \n" + vsaEx.TargetSite.ToString() + "\n";
                    }

                    if (vsaEx.InnerException != null)
                    {
                        textoErro += "InnerException: \n" + vsaEx.InnerException.ToString()+ "\n";
                    }

                    textoErro += "IsCompiled: " + VSAEngine.IsCompiled + "   IsDirty: " + VSAEngine.IsDirty+ "\n";
                    new DialogoErro("Tentando gerar Assembly  ", textoErro, null, vsaEx).Show();
                    return false;
                }
                catch (Exception e)
                {
                    new DialogoErro("Tentando gerar Assembly  ", null, null, e).Show();
                    return false;
                }
                finally
                {
                    if (form != null && cursorForm != null)
                    {
                        form.Cursor = cursorForm;
                    }
                }
            }
            return true;
        }
        private Object Executar_InstanciarObjeto(string classe)
        {
            if (classe == null)
            {
                classe = EncontrarPrimeiroTipoUsuario();
            }
            if (classe == null)
            {
                return null;
            }
            // The name must be namespace-qualified, as EncontrarPrimeiroTipoUsuario produces it;
            // GetType returns null for an unknown name.
            Type tipo = VSAEngine.Assembly.GetType(classe);

            if (tipo == null)
            {
                new DialogoErro("Tentando encontrar tipo " + classe, null, "Não foi possível encontrar o método especificado", null).Show();
                return null;
            }
            try
            {
                // Needs a public parameterless constructor; any constructor failure is reported
                // and gives null.
                return Activator.CreateInstance(tipo, null);
            }
            catch (Exception e)
            {
                new DialogoErro("Tentando instanciar tipo " + classe, null, "Não foi possível instanciar o método especificado", e).Show();
            }
            return null;
        }
        private void IniciarVSAEngine()
        {
            // Uses NameSpace and ServiceProvider, which is why the constructor must set both
            // before the engine is first requested.
            VSAEngineFactory vsaEngineFactory = new VSAEngineFactory(NameSpace);
            m_vsaEngine = vsaEngineFactory.Fabricar(ServiceProvider);
        }
        private SymeZa.VSA.Objetos.IProvedorObjetos ProvedorObjetos
        {
            get
            {
                // Resolved from the context on each read; the result is null when the context has
                // no such service.
                return ServiceProvider.GetService(typeof(SymeZa.VSA.Objetos.IProvedorObjetos)) as SymeZa.VSA.Objetos.IProvedorObjetos;
            }
        }

        public Boolean SalvarPE(String nomeArquivo)
        {
            FileStream fileStream;
            BinaryWriter binaryWriter;

            byte[] pe;
            byte[] debugInfo;

            // Only the compiled image is written and the debug information is discarded;
            // FileMode.Create overwrites an existing file.
            VSAEngine.SaveCompiledState(out pe, out debugInfo);
      

            try
            {
                fileStream = new FileStream(nomeArquivo, FileMode.Create, FileAccess.Write);
                binaryWriter = new BinaryWriter(fileStream);
                fileStream.Write(pe, 0, pe.Length);
                binaryWriter.Close();
                fileStream.Close();
            }
            catch(System.Exception e)
            {
                // Write failures are printed to the console and reported as false.
                System.Console.WriteLine(e.ToString());
                return false;
            }

            return true;
        }

    }
}
