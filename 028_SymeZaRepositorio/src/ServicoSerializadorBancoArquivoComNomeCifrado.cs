/*
 * Stores a Banco as a file. Its Hashtable is binary-serialized, encrypted with Rijndael under a
 * fixed key and IV, and written to "<idBanco>.sys" in a folder chosen by the location. Folder
 * names come from named objects in the repository's current dynamic library or the VSA runtime,
 * falling back to paths under Repositorio.PastaBase, and a missing folder is created. Reading
 * reverses these steps. Destroying passes the file, and any ".md5" companion, to an external
 * command executor through an XML command file in the temp folder.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace SymeZa.Repositorio
{
    public class ServicoSerializadorBancoArquivoComNomeCifrado : ServicoSerializadorBancoAbstrato
    {
        /// <summary>
        /// A new array is built from the string's ASCII bytes, one per character, on every access.
        /// Its length must be a key size that Rijndael accepts.
        /// </summary>
        private byte[] Chave
        {
            get
            {
                System.Text.ASCIIEncoding asc = new System.Text.ASCIIEncoding();
                string chave = "PLACEHOLDER_KEY_0123456789ABCDEF";
                byte[] Key = asc.GetBytes(chave);
                return Key;
            }
        }

        /// <summary>
        /// The IV length must match the Rijndael block size, which defaults to 128 bits in
        /// RijndaelManaged, that is 16 ASCII characters.
        /// </summary>
        private byte[] Iv
        {
            get
            {
                System.Text.ASCIIEncoding asc = new System.Text.ASCIIEncoding();
                string iv = "PLACEHOLDER_IV00";
                byte[] IV = asc.GetBytes(iv);
                return IV;
            }
        }

        public ServicoSerializadorBancoArquivoComNomeCifrado()
        {
        }

        /// <summary>
        /// Hashes the banco file when it exists, opening it read-only while still letting other
        /// processes read it.
        /// </summary>
        private void ExecutarSerializar_GerarArquivoMD5(string nomeArquivoBanco)
        {
            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            if (File.Exists(nomeArquivoBanco))
            {
                System.IO.Stream s = new FileStream(nomeArquivoBanco, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                md5.ComputeHash(s);
                s.Close();
            }
        }

        /// <summary>
        /// Turns each hash into text by joining each byte's decimal string, so bytes {1, 23} become
        /// "123". The two strings are then compared ignoring case.
        /// </summary>
        private bool ExecutarDeserializar_VerificarArquivoMD5(byte[] dados, byte[] dadosmd5)
        {
            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            byte[] dadosMD5 = md5.ComputeHash(dados);
            string md5Igual = "";
            for (int i = 0; i < dadosMD5.Length; i++)
            {
                md5Igual += dadosMD5[i].ToString();
            }
            string md5Arquivo = "";
            for (int i = 0; i < dadosmd5.Length; i++)
            {
                md5Arquivo += dadosmd5[i].ToString();
            }

            return string.Compare(md5Arquivo, md5Igual, true) == 0;
        }

        private byte[] Executar_Criptografar(byte[] dados)
        {
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, GerarAlgoritmoRijndaelCriptografar(), CryptoStreamMode.Write);
            cs.Write(dados, 0, dados.Length);
            // FlushFinalBlock pads and writes the last block. Without it, the output would be
            // missing its final block.
            cs.FlushFinalBlock();
            return ms.ToArray();
        }

        private byte[] Executar_Descriptografar(byte[] dados)
        {
            MemoryStream ms = new MemoryStream(dados);
            CryptoStream cs = new CryptoStream(ms, GerarAlgoritmoRijndaelDescriptografar(), CryptoStreamMode.Read);
            // With padding, the plaintext is never longer than the ciphertext, so this buffer is
            // large enough. Any bytes past the decrypted data stay zero.
            byte[] dadosDescriptografados = new byte[dados.Length];
            cs.Read(dadosDescriptografados, 0, dadosDescriptografados.Length);
            return dadosDescriptografados;
        }

        private ICryptoTransform GerarAlgoritmoRijndaelDescriptografar()
        {
            // A fresh RijndaelManaged uses its defaults, CBC mode and PKCS7 padding. Encryptor and
            // decryptor must share the same Chave and Iv for round trips to work.
            System.Security.Cryptography.RijndaelManaged r = new System.Security.Cryptography.RijndaelManaged();
            return r.CreateDecryptor(Chave, Iv);
        }

        private ICryptoTransform GerarAlgoritmoRijndaelCriptografar()
        {
            System.Security.Cryptography.RijndaelManaged r = new System.Security.Cryptography.RijndaelManaged();
            return r.CreateEncryptor(Chave, Iv);
        }

        /// <summary>
        /// Hashes the upper-cased text encoded as UTF-16 and joins each byte's decimal string. For
        /// example, bytes {10, 2, 255} give "102255".
        /// </summary>
        private string ConverterParaStringMd5(string s)
        {
            System.Security.Cryptography.MD5 md5 = new MD5CryptoServiceProvider();
            byte[] md5Hash = md5.ComputeHash(System.Text.Encoding.Unicode.GetBytes(s.ToUpper()));
            string md5String = "";
            for (int i = 0; i < md5Hash.Length; i++)
            {
                md5String += md5Hash[i].ToString();
            }
            return md5String;
        }

        /// <summary>
        /// Reads the whole file into a buffer sized to its length.
        /// </summary>
        private byte[] LerArquivo(string caminhoArquivo)
        {
            FileInfo info = new FileInfo(caminhoArquivo);
            byte[] bitsRetorno;
            FileStream f = info.OpenRead();
            bitsRetorno = new byte[f.Length];
            f.Read(bitsRetorno, 0, bitsRetorno.Length);
            f.Close();
            return bitsRetorno;
        }

        private void GravarDados()
        {
        }

        /// <summary>
        /// Only the Hashtable is written, not the Banco, so a newly saved file holds a Hashtable.
        /// </summary>
        private void Serializar(System.IO.Stream s, Banco banco)
        {
            System.Runtime.Serialization.IFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            b.Serialize(s, banco.Hash);
        }

        /// <summary>
        /// Accepts either a serialized Banco or a bare Hashtable. Any other result becomes a Banco
        /// with a null table, which Hash later replaces with an empty one.
        /// </summary>
        private Banco Deserializar(System.IO.Stream s)
        {
            System.Runtime.Serialization.IFormatter b = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            object retorno = b.Deserialize(s);
            if(retorno is Banco)
            {
                return retorno as Banco;
            }
            else
            {
                return new Banco(retorno as System.Collections.Hashtable);
            }
        }

        private byte[] GerarDadosSerializados(Banco banco)
        {
            // Serializes into memory so the bytes can be encrypted before anything reaches disk.
            MemoryStream ms = new MemoryStream();
            this.Serializar(ms, banco);
            byte[] retorno = ms.ToArray();
            ms.Close();
            return retorno;
        }

        private void GravarArquivo(string nomeArquivo, byte[] dados)
        {
            // With append false, StreamWriter creates or truncates the file. Writing to its
            // BaseStream skips the text encoder, and disposing that stream closes the file.
            using (Stream s = new StreamWriter(nomeArquivo, false).BaseStream)
            {
                s.Write(dados, 0, dados.Length);
            }
        }

        /// <summary>
        /// Maps the location to a folder, creates the folder, and returns
        /// "&lt;folder&gt;\&lt;idBanco&gt;.sys". It returns null when the chosen folder is null or
        /// empty, as for Registry, which has no case here.
        /// </summary>
        public override string ObterNomeArquivoCifrado(eLocalizacaoRegistro localizacao, string idBanco)
        {
            string pasta = null;
            switch (localizacao)
            {
                case eLocalizacaoRegistro.Local:
                    pasta = ObterPasta("PastaLocal", @"Local\Repository");
                    break;
                case eLocalizacaoRegistro.Plugins:
                    // Plugins gets no Repository subfolder: it is simply <PastaLocal>\Plugins.
                    pasta = System.IO.Path.Combine(ObterPastaVSA("PastaLocal"), "Plugins");
                    break;
                case eLocalizacaoRegistro.System:
                    // System walks up from the startup folder; see ObterPastaRaiz.
                    pasta = ObterPastaRaiz();
                    break;
                case eLocalizacaoRegistro.SelectedSystem:
                    pasta = ObterPasta("PastaSistema", @"System\Repository");
                    break;
                case eLocalizacaoRegistro.Program:
                    pasta = ObterPasta("PastaPrograma", @"Program\Repository");
                    break;
                case eLocalizacaoRegistro.Temp:
                    pasta = ObterPasta("PastaTemp", @"Temp\Repository");
                    break;
                case eLocalizacaoRegistro.LocalRoot:
                    pasta = ObterPastaVSA("PastaLocalRoot");
                    break;
                case eLocalizacaoRegistro.HKCU:
                case eLocalizacaoRegistro.User:
                case eLocalizacaoRegistro.GlobalUsuario:
                case eLocalizacaoRegistro.Remoto:
                case eLocalizacaoRegistro.TYPE_DATABASE:
                    // For example, with PastaLocal resolving to C:\L, HKCU gives
                    // C:\L\Repository\HKCU.
                    pasta = System.IO.Path.Combine(ObterPasta("PastaLocal", @"Local\Repository"), localizacao.ToString());
                    break;
                case eLocalizacaoRegistro.Recurso:
                case eLocalizacaoRegistro.EmpresaProjeto:
                    pasta = System.IO.Path.Combine(ObterPasta("PastaSistema", @"System\Repository"), localizacao.ToString());
                    break;
                case eLocalizacaoRegistro.HKLM:
                case eLocalizacaoRegistro.LocalMaquina:
                    pasta = System.IO.Path.Combine(ObterPastaVSA("PastaLocalRoot"), localizacao.ToString());
                    break;
            }
            if (string.IsNullOrEmpty(pasta))
            {
                return null;
            }
            // Creating the folder here lets a later write to the returned path succeed even for a
            // location never used before.
            VerificarCriarPasta(pasta);
            return System.IO.Path.Combine(pasta, idBanco + ".sys");
        }

        /// <summary>
        /// Climbs up from the startup folder until it finds one named "program" (any case), then
        /// returns that folder's sibling System\Repository. For example, C:\App\Program\bin gives
        /// C:\App\System\Repository. If the drive root is reached with no match, it returns null.
        /// </summary>
        private string ObterPastaRaiz()
        {
            string pasta = Application.StartupPath;
            while (!System.IO.Path.GetFileName(pasta).Equals("program", StringComparison.InvariantCultureIgnoreCase))
            {
                pasta = System.IO.Path.GetDirectoryName(pasta);
                if (string.IsNullOrEmpty(pasta))
                {
                    return null;
                }
            }
            return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(pasta), @"System\Repository");
        }

        /// <summary>
        /// A folder found through the named object gets "Repository" appended. Otherwise
        /// finalPastaBase is joined to Repositorio.PastaBase, and the result is null when neither
        /// is available. For example, PastaSistema unresolved with PastaBase D:\B gives
        /// D:\B\System\Repository.
        /// </summary>
        private string ObterPasta(string pastaVSA, string finalPastaBase)
        {
            string pasta = ObterPastaVSA(pastaVSA);

            if (pasta != null)
            {
                pasta = System.IO.Path.Combine(pasta, "Repository");
            }
            else if (this.Repositorio != null)
            {
                pasta = System.IO.Path.Combine(Repositorio.PastaBase, finalPastaBase);
            }
            return pasta;
        }

        /// <summary>
        /// Looks the name up in the repository's current dynamic library when there is one,
        /// otherwise in the VSA runtime. A result that is not a string becomes null.
        /// </summary>
        private string ObterPastaVSA(string pasta)
        {
            if (Repositorio == null || Repositorio.CurrentDynamicLibrary == null)
            {
                return SymeZa.VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto(pasta) as string;
            }
            return Repositorio.CurrentDynamicLibrary.ObterInstanciaObjeto(pasta) as string;
        }

        private void VerificarCriarPasta(string pasta)
        {
            if (!Directory.Exists(pasta))
            {
                Directory.CreateDirectory(pasta);
            }
        }

        /// <summary>
        /// File.Exists is false for a null path, so both an unmapped location and a missing file
        /// return null. Decryption or deserialization errors reach the base Deserializar, which
        /// turns them into null.
        /// </summary>
        protected override Banco ExecutarDeserializar(eLocalizacaoRegistro localizacao, string idBanco)
        {
            Banco retorno = null;

            string nomeArquivoBanco = ObterNomeArquivoCifrado(localizacao, idBanco);

            if (File.Exists(nomeArquivoBanco))
            {
                byte[] dadosCriptografados = LerArquivo(nomeArquivoBanco);
                dadosCriptografados = Executar_Descriptografar(dadosCriptografados);
                MemoryStream ms = new MemoryStream(dadosCriptografados);
                retorno = this.Deserializar(ms);
                ms.Close();
            }
            return retorno;
        }

        protected override void ExecutarSerializar(eLocalizacaoRegistro localizacao, string idBanco, Banco banco)
        {
            // Resolving the name also creates the target folder before anything is serialized. An
            // existing file is then overwritten with the new ciphertext.
            string nomeArquivoBanco = ObterNomeArquivoCifrado(localizacao, idBanco);

            byte[] dados = GerarDadosSerializados(banco);
            byte[] dadosCriptografados = Executar_Criptografar(dados);
            GravarArquivo(nomeArquivoBanco, dadosCriptografados);
        }

        protected override void ExecutarDestruirBanco(eLocalizacaoRegistro localizacao, string idBanco)
        {
            string nomeArquivoBanco = ObterNomeArquivoCifrado(localizacao, idBanco);
            // The ".md5" companion is only looked for when the main file exists.
            if (File.Exists(nomeArquivoBanco))
            {
                DeletarArquivo(nomeArquivoBanco);
                string nomeArquivoMd5 = nomeArquivoBanco + ".md5";
                if (File.Exists(nomeArquivoMd5))
                {
                    DeletarArquivo(nomeArquivoMd5);
                }
            }
        }

        /// <summary>
        /// Does not delete in process. It saves a one-command XML file, a "deletar" comando whose
        /// "destino" parametro holds the path, and runs the external executor on it.
        /// </summary>
        private bool DeletarArquivo(string arquivo)
        {
            if (string.IsNullOrEmpty(arquivo))
            {
                return false;
            }

            // Every call uses the same command file name in the temp folder.
            string pathArquivoComando = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "material.comandos");
            var nodoComandos = new SymeZa.XML.Nodo("comandos", string.Empty);
            var nodoComando = new SymeZa.XML.Nodo("comando", string.Empty);
            nodoComando.Atributos.Add(new SymeZa.XML.Atributo("id", "deletar"));
            var nodoParam = new SymeZa.XML.Nodo("parametro", string.Empty);
            nodoParam.Atributos.Add(new SymeZa.XML.Atributo("id", "destino"));
            nodoParam.Atributos.Add(new SymeZa.XML.Atributo("valor", arquivo));
            nodoComando.Filhos.Add(nodoParam);
            nodoComandos.Filhos.Add(nodoComando);

            nodoComandos.SalvaXML(pathArquivoComando);

            // The path is quoted so that spaces in the temp folder do not split the argument.
            if (this.ExecutarComando("\"" + pathArquivoComando + "\"") || nodoComandos.Filhos.Count <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs SymeZa.ExecutorDeComandos.exe from the PastaBin folder, with the startup folder as
        /// working directory, and blocks until it exits. It returns false when PastaBin is unknown,
        /// when starting throws, or when the exit code is nonzero.
        /// </summary>
        private bool ExecutarComando(string parametros)
        {
            string binFolder = SymeZa.VSA.VSARuntime.GetRuntime().ObterInstanciaObjeto("PastaBin") as string;
            if (string.IsNullOrEmpty(binFolder))
            {
                return false;
            }
            System.Diagnostics.ProcessStartInfo psInfo = new System.Diagnostics.ProcessStartInfo(System.IO.Path.Combine(binFolder, "SymeZa.ExecutorDeComandos.exe"), parametros);
            psInfo.WorkingDirectory = Application.StartupPath;
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            p.StartInfo = psInfo;

            try
            {
                p.Start();
                // DoEvents processes pending window messages once before the blocking wait.
                Application.DoEvents();
                p.WaitForExit();

                if (p.HasExited && p.ExitCode != 0)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Close frees the Process object's resources; the child has already exited by this
                // point.
                p.Close();
            }
            return true;
        }
    }
}
