using SymeZa.Comando;

namespace AddInHost
{
    /// <summary>
    /// The class that the example's "comando" codon runs: greets its parameters.
    /// </summary>
    public class Saudacao : IComando
    {
        public object Executa(params object[] parametros)
        {
            return "Olá, " + string.Join(" ", parametros ?? new object[0]);
        }
    }
}
