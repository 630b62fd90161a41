/*
 * Writes Valor under the value name Nome at the full registry path in Chave.
 */
using System;
using Microsoft.Win32;

namespace SymeZa.ExecutorDeComandos
{
    public class ComandoSetarRegistro : ComandoAbstrato
    {
        public string Chave { get; set; }
        public string Nome { get; set; }
        public string Valor { get; set; }

        public override bool Executar()
        {
            try
            {
                Registry.SetValue(Chave, Nome, Valor);
            }
            catch (Exception)
            {
                // Errors such as an invalid root key or denied access become a false result.
                return false;
            }
            return true;
        }
    }
}
