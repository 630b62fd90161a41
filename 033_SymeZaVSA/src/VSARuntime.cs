/*
 * Acts as the single process-wide host for script engines. It answers the engine's site callbacks
 * and provides named objects, assembly references and aliases as services. It also serves as a
 * typed key-value context. Named objects live in a lazily built collection that starts with the
 * runtime itself, while booleans written through the context go to a separate dictionary.
 * Construction goes through GetRuntime, which also prepares a shared data folder and registers its
 * path as an object. CleanUp trims the process working set and forces garbage collection, and can
 * be held off between SuspendCleanUp and ResumeCleanUp.
 */
using System;
using System.Collections.Generic;
using Microsoft.Vsa;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
 
using System.Collections;
using SymeZa.VSA.Aliases;
using SymeZa.VSA.Objetos;

using SymeZa.VSA.Referencias;
using SymeZa.Utilitarios;
using System.Diagnostics;
using Prilavel.RubyMath.Expressions;
using System.Windows.Forms;

namespace SymeZa.VSA
{
    public class VSARuntime : IVsaSite, IContext, SymeZa.VSA.Objetos.IProvedorObjetosInstancia, SymeZa.VSA.Referencias.IProvedorReferencias, SymeZa.VSA.Aliases.IProvedorAliases
    {
        /// <summary>
        /// Holds the shared instance that GetRuntime and Runtime return.
        /// </summary>
        private static VSARuntime _runtime;
        /// <summary>
        /// Booleans stored through Set&lt;bool&gt;. Get&lt;bool&gt; checks here before the object
        /// collection, and these values never appear in Objetos.
        /// </summary>
        private readonly Dictionary<string, bool> _boolList = new Dictionary<string, bool>();
        /// <summary>
        /// Backing field for Objetos, created on first access.
        /// </summary>
        private ObjetoColecao m_objetos;

        /// <summary>
        /// Windows call that asks the OS to trim the given process's working set; only CleanUp uses
        /// it.
        /// </summary>
        [DllImport("psapi.dll")]
        private static extern int EmptyWorkingSet(IntPtr hProcess);
        /// <summary>
        /// Cleared after the first failed EmptyWorkingSet call, so later cleanups skip that call
        /// and only run the collector.
        /// </summary>
        private bool m_cleanUpOK = true;
        /// <summary>
        /// While true, CleanUp returns immediately; SuspendCleanUp and ResumeCleanUp toggle it.
        /// </summary>
        private bool m_suspendCleanUp = false;

        private VSARuntime()
        {
            // Setting the default objects already reaches GetRuntime (through GestorComandos), which
            // must find this instance rather than build a second one.
            _runtime = this;
            SetarObjetosPadrao();
        }

        public static VSARuntime Runtime
        {
            get
            {
                return GetRuntime();
            }
        }

        /// <summary>
        /// Creates the instance on the first call. The constructor has already stored itself, so
        /// the assignment here writes back the same object.
        /// </summary>
        public static VSARuntime GetRuntime()
        {
            if (_runtime == null)
            {
                _runtime = new VSARuntime();
            }
            return _runtime;
        }
        /// <summary>
        /// Resolves an event source by item name only. eventSourceName is ignored, and an unknown
        /// item name yields null.
        /// </summary>
        public object GetEventSourceInstance(string itemName, string eventSourceName)
        {
            ObjetoAbstrato objeto = Objetos[itemName];
            if (objeto == null)
            {
                return null;
            }
            object instancia = objeto.Instancia;
            return instancia;
        }
        /// <summary>
        /// Gives the script engine the instance behind a global name. For example, "VSARuntime"
        /// returns this runtime, because Objetos registers it on creation.
        /// </summary>
        public object GetGlobalInstance(string name)
        {
            ObjetoAbstrato objeto = Objetos[name];
            if (objeto == null)
            {
                return null;
            }
            return objeto.Instancia;
        }
        /// <summary>
        /// Engine notifications are accepted and discarded.
        /// </summary>
        public void Notify(string notify, object info)
        {

        }
        /// <summary>
        /// Shows each compile error in a non-modal dialog with its number, severity, position,
        /// description and source line. Returning true lets the engine keep reporting further
        /// errors; for error 30451 it returns false, so reporting stops there.
        /// </summary>
        public bool OnCompilerError(IVsaError error)
        {

            if (error.Number == 30451)
            {
                string erro30451 = "Erro [" + error.Number + "/" + error.Severity + "] (linha = " + error.Line + ", coluna = " + error.StartColumn + ") " + error.Description.Trim() + "\n" + error.LineText.Trim();
                DialogoErro warn = new DialogoErro("Problemas ao executar script ", "Compilando o script", erro30451, null);
                warn.Show();
                return false;
            }
            string mensagemErro = "Erro [" + error.Number + "/" + error.Severity + "] (linha = " + error.Line + ", coluna = " + error.StartColumn + ") " + error.Description.Trim() + "\n" + error.LineText.Trim();
            DialogoErro erro = new DialogoErro("Problemas ao executar script ", "Compilando o script", mensagemErro, null);
            erro.Show();
            return true;
        }

        /// <summary>
        /// The runtime keeps no compiled image; VSASite holds the PE bytes instead.
        /// </summary>
        public void GetCompiledState(out byte[] pe, out byte[] debugInfo)
        {
            pe = null;
            debugInfo = null;
        }
        /// <summary>
        /// Returns this runtime for exactly four interface types, compared by exact type. A request
        /// for IProvedorObjetosInstancia or IContext therefore gets null.
        /// </summary>
        public object GetService(Type serviceType)
        {
            if (serviceType.Equals(typeof(IVsaSite)))
            {
                return this;
            }
            if (serviceType.Equals(typeof(SymeZa.VSA.Objetos.IProvedorObjetos)))
            {
                return this;
            }
            if (serviceType.Equals(typeof(SymeZa.VSA.Referencias.IProvedorReferencias)))
            {
                return this;
            }
            if (serviceType.Equals(typeof(SymeZa.VSA.Aliases.IProvedorAliases)))
            {
                return this;
            }
            return null;
        }
        /// <summary>
        /// Returns the object wrapper itself, not its instance; the result is null when the id is
        /// unknown.
        /// </summary>
        public object ProverObjeto(string id)
        {
            ObjetoAbstrato objeto = Objetos[id];
            return objeto;
        }
        /// <summary>
        /// Built lazily. The runtime registers itself with the third argument true, the same flag
        /// SetarObjetoComInstancia passes as dispararGatilhoMudou.
        /// </summary>
        public SymeZa.VSA.Objetos.ObjetoColecao Objetos
        {
            get
            {
                if (m_objetos == null)
                {
                    m_objetos = new ObjetoColecao();
                    m_objetos.Add(new ObjetoComInstancia("VSARuntime", this, true));
                }
                return m_objetos;
            }
        }
        /// <summary>
        /// Updates or creates the entry for id. When the lookup finds no ObjetoComInstancia, a new
        /// one is added with a null instance; the instance is then set, firing the change trigger
        /// when dispararGatilhoMudou is true.
        /// </summary>
        public void SetarObjetoComInstancia(string id, object instancia, bool dispararGatilhoMudou)
        {
            ObjetoComInstancia objeto = Objetos[id] as ObjetoComInstancia;
            
            if (objeto == null)
            {
                objeto = new ObjetoComInstancia(id, null, dispararGatilhoMudou);
                Objetos.Add(objeto);
            }
            objeto.SetarInstancia(instancia, dispararGatilhoMudou);
        }
        public void CleanUp()
        {
            if (m_suspendCleanUp)
            {
                return;
            }
            if (m_cleanUpOK)
            {
                try
                {
                    // Any exception here, such as psapi.dll failing to load, disables this step
                    // for the life of the runtime.
                    EmptyWorkingSet(Process.GetCurrentProcess().Handle);
                }
                catch
                {
                    m_cleanUpOK = false;
                }
            }

            // The second collection reclaims objects whose finalizers ran during the wait.
            GC.Collect(GC.MaxGeneration);
            GC.WaitForPendingFinalizers();
            GC.Collect(GC.MaxGeneration);
        }
        public void SuspendCleanUp()
        {
            m_suspendCleanUp = true;
        }

        /// <summary>
        /// Clears the suspension. Pass true to run a cleanup now, because calls skipped while
        /// suspended are not queued.
        /// </summary>
        public void ResumeCleanUp(bool fazerCleanUp)
        {
            m_suspendCleanUp = false;
            if (fazerCleanUp)
            {
                CleanUp();
            }
        }
        private void SetarObjetosPadrao()
        {
            SetarPastaLocarRoot();
        }
        /// <summary>
        /// Ensures a Symeza folder exists under the all-users application data folder and publishes
        /// its path as the object PastaLocalRoot.
        /// </summary>
        private void SetarPastaLocarRoot()
        {
            string pastaCommonApplicationData = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            string pastaLocalRoot = System.IO.Path.Combine(pastaCommonApplicationData, "Symeza");
            // Permissions are set only when this call creates the folder; an existing folder keeps
            // its current ACL.
            if (!System.IO.Directory.Exists(pastaLocalRoot))
            {
                System.IO.DirectoryInfo dirInfo = new DirectoryInfo(pastaLocalRoot);
                dirInfo.Create();
                System.Security.AccessControl.DirectorySecurity ds = dirInfo.GetAccessControl();

                System.Security.Principal.SecurityIdentifier worldSID =  new System.Security.Principal.SecurityIdentifier("S-1-1-0"); // isto equivale a "Everyone"
                // agora atualiza para vários idiomas
                // conforme: http://support.microsoft.com/kb/243330/pt-br
                System.Security.Principal.NTAccount everyoneAccount = (System.Security.Principal.NTAccount)worldSID.Translate(typeof(System.Security.Principal.NTAccount));

                // Grants full control to Everyone, inherited by subfolders and files. InheritOnly
                // makes the rule apply to those children and not to the folder itself.
                System.Security.AccessControl.FileSystemAccessRule rule = new System.Security.AccessControl.FileSystemAccessRule(everyoneAccount,
                    System.Security.AccessControl.FileSystemRights.FullControl,
                    System.Security.AccessControl.InheritanceFlags.ContainerInherit |
                    System.Security.AccessControl.InheritanceFlags.ObjectInherit,
                    System.Security.AccessControl.PropagationFlags.InheritOnly,
                    System.Security.AccessControl.AccessControlType.Allow);

                ds.AddAccessRule(rule);
                dirInfo.SetAccessControl(ds);
            }
            // Runs at every construction, so the path is registered even when the folder already
            // existed.
            SetarObjetoComInstancia("PastaLocalRoot", pastaLocalRoot);
        }
        public void SetarObjetoComInstancia(string id, object instancia)
        {
            SetarObjetoComInstancia(id, instancia, true);
        }
        /// <summary>
        /// Removes the whole entry, not just its instance; removing "VSARuntime" drops the
        /// self-registration.
        /// </summary>
        public void DestruirInstanciaObjeto(string id)
        {
            Objetos.Remove(id);
        }
        public object ObterInstanciaObjeto(string id)
        {
            ObjetoAbstrato objeto = Objetos[id];
            if (objeto != null)
            {
                return objeto.Instancia;
            }
            return null;
        }
        public string ProcessarVariaveisVSA(string valor)
        {
            return ProcessarVariaveisVSA(valor, null);
        }
        /// <summary>
        /// Expands variables in valor against this runtime's objects, passing sobrecarga through.
        /// The one-argument overload passes null.
        /// </summary>
        public string ProcessarVariaveisVSA(string valor, Hashtable sobrecarga)
        {
            return ServicoVariaveis.ProcessarVariaveis(valor, this, sobrecarga);
        }
        public string ObterValorComVariavelVSA(string valor)
        {
            return ObterValorComVariavelVSA(valor, null);
        }
        public string ObterValorComVariavelVSA(string valor, Hashtable sobrecarga)
        {
            return ObterValorComVariavelVSA(valor, sobrecarga, null); 
        }
        /// <summary>
        /// Every ObterValorComVariavelVSA overload ends here, with sobrecarga and excecoes
        /// defaulting to null.
        /// </summary>
        public string ObterValorComVariavelVSA(string valor, Hashtable sobrecarga, List<string> excecoes)
        {
            return ServicoVariaveis.ObterValorComVariavelVSA(valor, this, sobrecarga, excecoes); 
        } 

        private ReferenciaColecao m_referencias;
        /// <summary>
        /// Number of loaded assemblies at the time m_referencias was built.
        /// </summary>
        private int m_numeroAssemblies = 0;

        /// <summary>
        /// Rebuilt whenever the loaded-assembly count changes. For example, if it was built with 40
        /// assemblies and one more loads, 41 differs from 40 and the collection is rebuilt.
        /// Assemblies are never unloaded from an AppDomain, so an unchanged count means an
        /// unchanged set.
        /// </summary>
        public ReferenciaColecao Referencias
        {
            get
            {
                Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                if (m_referencias == null || m_numeroAssemblies != assemblies.Length)
                {
                    m_referencias = new ReferenciaColecaoFactory().Fabricar(AppDomain.CurrentDomain);
                    m_numeroAssemblies = assemblies.Length;
                }
                return m_referencias;
            }
        }
        public Assembly[] AssembliesAppDomain
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }
        }

        AliasColecao m_aliases;
        /// <summary>
        /// Created on first access and kept for the runtime's lifetime.
        /// </summary>
        public AliasColecao Aliases
        {
            get
            {
                if (m_aliases == null)
                {
                    m_aliases = new AliasColecao();
                }
                return m_aliases;
            }
        }

        #region IContext Members
        /// <summary>
        /// For bool, a value found in _boolList wins; otherwise the object instance is cast to T,
        /// which throws InvalidCastException on a type mismatch. A missing or null instance gives
        /// default(T), such as false or 0.
        /// </summary>
        public T Get<T>(string identifier)
        {
            if (typeof(T) == typeof(Boolean))
            {
                bool retorno;
                if (_boolList.TryGetValue(identifier, out retorno))
                    return (T)Convert.ChangeType(retorno, typeof(T));
            }
            object instancia = ObterInstanciaObjeto(identifier);
            if (instancia != null)
            {
                return (T)instancia;
            }
            return default(T);
        }
        /// <summary>
        /// Booleans go only to _boolList, so after Set&lt;bool&gt;("x", true),
        /// ObterInstanciaObjeto("x") still returns null. Other types become object instances, and
        /// their change trigger is fired.
        /// </summary>
        public void Set<T>(string identifier, T value)
        {
            if (typeof(T) == typeof(Boolean))
            {
                if (_boolList.ContainsKey(identifier))
                    _boolList[identifier] = (bool)Convert.ChangeType(value, typeof(bool));
                else
                    _boolList.Add(identifier, (bool)Convert.ChangeType(value, typeof(bool)));
                return;
            }
            SetarObjetoComInstancia(identifier, value);
        }

        #endregion
    }
}
