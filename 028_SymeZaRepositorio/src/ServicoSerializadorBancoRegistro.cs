/*
 * Stores and loads a Banco as named values under a key in HKEY_LOCAL_MACHINE. A static constructor
 * reads the program and system names from the repository once, and ObterEndereco builds the key
 * path from them. ObterKey opens that path, creating any missing segment along the way.
 * Deserializing copies each value under the key into a new Banco, and serializing writes each Hash
 * entry back as a value.
 */
using System;
using System.Windows.Forms;

namespace SymeZa.Repositorio
{
    public class ServicoSerializadorBancoRegistro : ServicoSerializadorBancoAbstrato
    {
        static string nomePrograma;
        static string nomeDistribuicao;
        static string nomeSistema;

        /// <summary>
        /// Runs once, before the first use of the class. Each name prefers the System location and,
        /// where a second lookup exists, falls back to Program; a name found in neither stays null.
        /// </summary>
        static ServicoSerializadorBancoRegistro()
        {
            object valor = ObterValorRegistroRepositorio(eLocalizacaoRegistro.System, "NomePrograma");
            if (valor == null)
            {
                valor = ObterValorRegistroRepositorio(eLocalizacaoRegistro.Program, "Nome");
            }
            if (valor != null)
            {
                nomePrograma = valor.ToString();
            }

            valor = ObterValorRegistroRepositorio(eLocalizacaoRegistro.System, "Distribuicao");
            if (valor == null)
            {
                valor = ObterValorRegistroRepositorio(eLocalizacaoRegistro.Program, "Distribuicao");
            }
            if (valor != null)
            {
                nomeDistribuicao = valor.ToString();
            }

            // The system name has no Program fallback, unlike the two names above.
            valor = ObterValorRegistroRepositorio(eLocalizacaoRegistro.System, "Nome");
            if (valor != null)
            {
                nomeSistema = valor.ToString();
            }
        }

        private static object ObterValorRegistroRepositorio(eLocalizacaoRegistro localizacao, string idRegistro)
        {
            return SymeZa.Repositorio.Repositorio.GetRepositorio().ObterValor(localizacao, "Registro", idRegistro);
        }

        public ServicoSerializadorBancoRegistro()
        {
        }

        protected override Banco ExecutarDeserializar(eLocalizacaoRegistro localizacao, string idBanco)
        {
            Banco banco = new Banco();
            Microsoft.Win32.RegistryKey key = ObterKey(ObterEndereco(idBanco));
            // ObterKey creates missing keys, so null here only follows an exception while opening
            // for read; reading an absent bank therefore creates its key.
            if (key == null)
            {
                return null;
            }
            // Each value name becomes a Banco entry holding the registry's object, e.g. a DWORD
            // value comes back as an int.
            string[] valores = key.GetValueNames();
            for (int i = 0; i < valores.Length; i++)
            {
                banco.SetarValor(valores[i], key.GetValue(valores[i]));
            }
            return banco;
        }

        private string ObterEndereco(string idBanco)
        {
            // With program A, system B and idBanco X this yields SOFTWARE\SYMEZA\A\B\v5\X; a null
            // or empty idBanco stops at v5, and a null name adds nothing between its backslashes.
            string endereco = @"SOFTWARE\SYMEZA\" + nomePrograma + @"\" + nomeSistema + @"\v5";
            if (idBanco != null && idBanco.Length > 0)
            {
                endereco += @"\" + idBanco;
            }

            return endereco;
        }

        public Microsoft.Win32.RegistryKey ObterKey(string endereco, bool escrita = false)
        {
            try
            {
                Microsoft.Win32.RegistryKey chave = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(endereco, escrita);
                if (chave != null)
                {
                    return chave;
                }

                // Walks the path from LocalMachine one segment at a time, opening each segment or
                // creating it when absent, so the full path exists afterwards.
                string[] strKeys = endereco.Split('\\');
                Microsoft.Win32.RegistryKey currelectkey = Microsoft.Win32.Registry.LocalMachine;
                for (int i = 0; i < strKeys.Length; i++)
                {
                    Microsoft.Win32.RegistryKey nextkey = currelectkey.OpenSubKey(strKeys[i], escrita);
                    if (nextkey == null)
                    {
                        nextkey = currelectkey.CreateSubKey(strKeys[i]);
                    }
                    currelectkey = nextkey;
                }

                chave = currelectkey;
                return chave;
            }
            catch (Exception) when (!escrita)
            {
                // Only a read ends in null, as a missing bank; a key that cannot be opened or
                // created for writing throws to Serializar's caller, as the file banks do.
                return null;
            }
        }

        protected override void ExecutarSerializar(eLocalizacaoRegistro localizacao, string idBanco, Banco banco)
        {
            Banco banco2 = new Banco();
            // Opens for writing; a failure throws instead of returning null.
            Microsoft.Win32.RegistryKey key = ObterKey(ObterEndereco(idBanco), true);
            if (key == null)
            {
                return;
            }

            foreach (System.Collections.DictionaryEntry dic in banco.Hash)
            {
                // SetValue picks the registry value kind from the runtime type of each entry's
                // value.
                key.SetValue(dic.Key as string, dic.Value);
            }
        }

        protected override void ExecutarDestruirBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
        }
    }
}
