/*
 * Adapts a context to the script engine's site interface. Each callback asks the context for its
 * IVsaSite service and forwards the call to it, while the compiled image is kept locally. When the
 * context is a VSARuntime, calls reach the runtime's own handlers.
 */
using Microsoft.Vsa;
 
using SymeZa.VSA.Aliases;
using SymeZa.Comando;
using SymeZa.VSA.Objetos;
using SymeZa.VSA.Referencias;
using SymeZa.Utilitarios;
using Prilavel.RubyMath.Expressions;


namespace SymeZa.VSA
{
    public class VSASite : IVsaSite
    {
        /// <summary>
        /// Compiled image assigned by the owner and handed back through GetCompiledState.
        /// </summary>
        private byte[] m_pe;
        public byte[] PE
        {
            get
            {
                return m_pe;
            }
            set
            {
                m_pe = value;
            }
        }
        private IContext m_serviceProvider;
        internal VSASite(IContext serviceProvider)
        {
            m_serviceProvider = serviceProvider;
        }
        private IContext ServiceProvider
        {
            get 
            {
                return m_serviceProvider; 
            }
        }
        /// <summary>
        /// Fetched anew on each access; it is null when there is no context or the context offers
        /// no IVsaSite.
        /// </summary>
        private IVsaSite VsaSiteServiceProvider
        {
            get
            {
                if (ServiceProvider == null) return null;
                
                return ServiceProvider.GetService(typeof(IVsaSite)) as IVsaSite;
            }
        }

        public object GetEventSourceInstance(string itemName, string eventSourceName)
        {
            if (VsaSiteServiceProvider == null) return null;
            return VsaSiteServiceProvider.GetEventSourceInstance(itemName, eventSourceName);
        }
        public object GetGlobalInstance(string name)
        {
            object retorno = null;
            if (VsaSiteServiceProvider != null)
            {
                retorno = VsaSiteServiceProvider.GetGlobalInstance(name);
            }
         
            return retorno;
            
        }
        public void Notify(string notify, object info)
        {
            if (VsaSiteServiceProvider == null) return;
            VsaSiteServiceProvider.Notify(notify, info);
        }
        /// <summary>
        /// Without a site, false is returned, so error reporting stops.
        /// </summary>
        public bool OnCompilerError(IVsaError error)
        {
            if (VsaSiteServiceProvider == null) return false;
            return VsaSiteServiceProvider.OnCompilerError(error);
        }
        /// <summary>
        /// No debug information is ever kept, so debugInfo is always null.
        /// </summary>
        public void GetCompiledState(out byte[] pe, out byte[] debugInfo)
        {
            pe = PE;
            debugInfo = null;
        }
    }
}
