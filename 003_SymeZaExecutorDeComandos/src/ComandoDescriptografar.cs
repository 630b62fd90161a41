/*
 * Decrypts the file at Origem in place with the key in Chave, and returns false instead of
 * throwing on any error.
 */
using System.IO;
using Symeza.Cryptography;
using System.Windows.Forms;

namespace SymeZa.ExecutorDeComandos {
    public class ComandoDescriptografar : ComandoIOAbstrato {

        private int m_tamanhoChave = 10;

        public ComandoDescriptografar() {
            // The value -1 selects whole-file decryption; zero or more selects the offset path
            // below.
            Inicio = -1;
        }

        public override bool Executar() {
            try {
                Cryptographer c = new Cryptographer(Chave);
                string textoDecriptado = null;

                if (Inicio >= 0) {
                    textoDecriptado = File.ReadAllText(Origem);
                    // Skips Inicio plus ten characters before decrypting the rest; for example,
                    // Inicio 5 drops the first 15 characters.
                    textoDecriptado = c.Decrypt(textoDecriptado.Substring(Inicio + m_tamanhoChave, textoDecriptado.Length - (Inicio + m_tamanhoChave)), true);
                }
                else {
                    textoDecriptado = c.ReadEncryptedFile(Origem);
                }

                // An empty result leaves the file untouched and counts as a failure.
                if (string.IsNullOrEmpty(textoDecriptado)) {
                    return false;
                }

                File.WriteAllText(Origem, textoDecriptado);
                return true;
            }
            catch {
                return false;
            }
        }

        public string Chave { get; set; }
        public int Inicio { get; set; }
    }
}
