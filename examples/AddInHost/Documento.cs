using System;
using System.Collections;
using Prilavel.RubyMath.Expressions;
using SymeZa.Explorador;

namespace AddInHost
{
    /// <summary>
    /// The open drawing document that the host program hands to the explorer ("DocumentoAtual"):
    /// the variables its formulas read (L, the room's length, 600 mm) and the entity being
    /// inserted, whose key the $GROUP$ and $ROOTGROUP$ helpers read (the VSA object "Selecao").
    /// </summary>
    public class Documento : IContext, IComChave
    {
        private readonly Hashtable _variaveis = new Hashtable { { "L", 600.0 } };

        public string Chave
        {
            get { return SymeZa.VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto("Selecao") as string; }
        }

        public T Get<T>(string identifier)
        {
            return (T)Convert.ChangeType(_variaveis[identifier], typeof(T));
        }

        public void Set<T>(string identifier, T value)
        {
            _variaveis[identifier] = value;
        }

        public object GetService(Type serviceType)
        {
            return serviceType == typeof(IComChave) ? this : null;
        }
    }
}
