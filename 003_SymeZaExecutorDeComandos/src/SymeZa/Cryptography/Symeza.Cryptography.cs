/*
 * Encrypts and decrypts strings and files with Rijndael, using a key that is supplied by the
 * caller or taken from this machine's network card address or system volume serial number. The
 * cipher is built lazily on first use through the Cryptor property, so the key can be swapped
 * before that point, and Decrypt does so when a ciphertext carries the alternative-key prefix.
 * Text is either UTF-16 with Base64 ciphertext, or in raw mode the default encoding with
 * ciphertext held as code page 1252 characters.
 */
using System;
using System.Net.NetworkInformation;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Management;

namespace Symeza.Cryptography {
    public class Cryptographer {

        #region Constants

        private const string SALT_KEY = "SymezaCryptographer";
        /// <summary>
        /// Prefixed to ciphertext made with the volume-serial key, so Decrypt can tell it must
        /// switch to that key.
        /// </summary>
        private const string ALTERNATIVE_KEY_HEADER = "pCd-";

        #endregion

        #region Fields

        private string m_key;
        private string m_saltKey;
        /// <summary>
        /// Set whenever GenerateAlternativeKey returns a serial; Encrypt reads it to decide whether
        /// to add the prefix.
        /// </summary>
        private bool m_alternativeKeyUsed;
        private bool m_useAlternativeKey;

        private Rijndael m_cryptor;

        #endregion

        #region Constructors

        public Cryptographer(string key, string saltKey) {
            m_key = key;
            m_saltKey = saltKey;
        }

        public Cryptographer(string key)
            : this(key, null) { }

        /// <summary>
        /// True skips the network address and keys directly on the system volume serial number.
        /// </summary>
        public Cryptographer(bool useAlternativeKey) {
            m_useAlternativeKey = useAlternativeKey;
            m_key = GenerateGenericKey();
        }

        /// <summary>
        /// Keys on the first Ethernet address, then the first wireless one, then the volume serial,
        /// so ciphertext only decrypts on the same machine unless the hardware changes.
        /// </summary>
        public Cryptographer() {
            m_key = GenerateGenericKey();
        }

        #endregion

        #region Auxiliar

        /// <summary>
        /// Setting this to null makes the next read rebuild the cipher from the current m_key and
        /// m_saltKey.
        /// </summary>
        private Rijndael Cryptor {
            get {
                if (m_cryptor == null) {
                    InitializeCryptor();
                }
                return m_cryptor;
            }
            set { m_cryptor = value; }
        }

        private void InitializeCryptor() {

            // A machine-derived key is null when no adapter address or volume serial was found, so
            // construction succeeds and the failure surfaces here on first use.
            if (String.IsNullOrEmpty(m_key)) {
                throw new Exception("Key is null");
            }

            m_cryptor = Rijndael.Create();
            // A null or empty salt falls back to the fixed default, so the same key always derives
            // the same cipher.
            if (String.IsNullOrEmpty(m_saltKey)) {
                m_saltKey = SALT_KEY;
            }

            byte[] saltValueBytes = Encoding.Unicode.GetBytes(m_saltKey);

            // The 32 key bytes and 16 IV bytes are drawn one after the other from the same derived
            // stream, giving a 256-bit key and a 128-bit IV.
            PasswordDeriveBytes secretKey = new PasswordDeriveBytes(m_key, saltValueBytes);
            m_cryptor.Key = secretKey.GetBytes(32);
            m_cryptor.IV = secretKey.GetBytes(16);
        }

        /// <summary>
        /// Returns the first non-loopback adapter of the requested type whose physical address is
        /// non-empty, as PhysicalAddress.ToString gives it (hex digits, no separators), or null.
        /// </summary>
        private string GetMacAddress(NetworkInterfaceType type) {
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            for (int i = 0; i < networkInterfaces.Length; i++) {
                if (networkInterfaces[i].NetworkInterfaceType != NetworkInterfaceType.Loopback && networkInterfaces[i].NetworkInterfaceType == type) {
                    string macAddress = networkInterfaces[i].GetPhysicalAddress().ToString();
                    if (!String.IsNullOrEmpty(macAddress)) {
                        return macAddress;
                    }
                }
            }
            return null;
        }

        private string GenerateGenericKey() {
            if (m_useAlternativeKey) {
                return GenerateAlternativeKey();
            }

            string macAddress;
            macAddress = GetMacAddress(NetworkInterfaceType.Ethernet);
            if (String.IsNullOrEmpty(macAddress)) {
                macAddress = GetMacAddress(NetworkInterfaceType.Wireless80211);
            }

            if (!String.IsNullOrEmpty(macAddress)) {
                return macAddress;
            }

            return GenerateAlternativeKey();
        }

        private string GenerateAlternativeKey() {
            // For a system directory under "C:\" the root "C:\" becomes "C:", which matches the
            // DeviceID form of Win32_LogicalDisk.
            string volumeLetter = Path.GetPathRoot(Environment.SystemDirectory).Replace(@"\", String.Empty);
            ManagementObjectSearcher p = new ManagementObjectSearcher("SELECT * FROM Win32_logicaldisk where DeviceId = \"" + volumeLetter + "\"");

            foreach (ManagementObject mObject in p.Get()) {
                object serial = mObject["VolumeSerialNumber"];
                if (serial != null) {
                    m_alternativeKeyUsed = true;
                    return serial.ToString();
                }
            }

            return null;
        }

        #endregion

        #region Métodos

        public string Encrypt(string textToEncrypt) {
            return Encrypt(textToEncrypt, false);
        }

        public string Encrypt(string textToEncrypt, bool raw) {
            // Reading Cryptor here triggers the lazy key derivation, which throws when the key is
            // null or empty.
            if (Cryptor == null) {
                return null;
            }

            byte[] textToEncryptBytes = null;
            if (raw) {
                textToEncryptBytes = Encoding.Default.GetBytes(textToEncrypt);
            }
            else {
                textToEncryptBytes = Encoding.Unicode.GetBytes(textToEncrypt);
            }

            MemoryStream memoryStream = new MemoryStream();

            CryptoStream cryptoStream = new CryptoStream(memoryStream, Cryptor.CreateEncryptor(), CryptoStreamMode.Write);
            cryptoStream.Write(textToEncryptBytes, 0, textToEncryptBytes.Length);
            cryptoStream.Close();

            byte[] tokenStream = memoryStream.ToArray();
            memoryStream.Close();

            if (raw) {
                // Code page 1252 maps each ciphertext byte to one character, and Decrypt's raw
                // path turns them back into the same bytes.
                return (m_alternativeKeyUsed ? ALTERNATIVE_KEY_HEADER : "") + Encoding.GetEncoding(1252).GetString(tokenStream);
            }

            return (m_alternativeKeyUsed ? ALTERNATIVE_KEY_HEADER : "") + Convert.ToBase64String(tokenStream);
        }

        public string Decrypt(string textToDecrypt) {
            return Decrypt(textToDecrypt, false);
        }

        public string Decrypt(string textToDecrypt, bool raw) {
            if (Cryptor == null) {
                return null;
            }

            // Switches to the volume-serial key and clears the cipher so the next Cryptor read
            // derives it again; the flag and key stay switched for later calls on this instance.
            if (textToDecrypt.StartsWith(ALTERNATIVE_KEY_HEADER)) {
                m_alternativeKeyUsed = true;
                m_key = GenerateAlternativeKey();
                Cryptor = null;
                textToDecrypt = textToDecrypt.Replace(ALTERNATIVE_KEY_HEADER, String.Empty);
            }

            string decryptedText = null;

            try {
                byte[] encryptedText = null;
                if (raw) {
                    encryptedText = Encoding.GetEncoding(1252).GetBytes(textToDecrypt);
                }
                else {
                    // Base64 text has a length that is a multiple of four, so for example a
                    // 7-character string returns null here without an attempt to decode.
                    if ((textToDecrypt.Length % 4) != 0) {
                        return decryptedText;
                    }
                    encryptedText = Convert.FromBase64String(textToDecrypt);
                }

                MemoryStream memoryStream = new MemoryStream();

                CryptoStream cryptoStream = new CryptoStream(memoryStream, Cryptor.CreateDecryptor(), CryptoStreamMode.Write);
                cryptoStream.Write(encryptedText, 0, encryptedText.Length);
                cryptoStream.Close();

                byte[] tokenStream = memoryStream.ToArray();
                if (raw) {
                    decryptedText = Encoding.Default.GetString(tokenStream, 0, tokenStream.Length);
                }
                else {
                    decryptedText = Encoding.Unicode.GetString(tokenStream, 0, tokenStream.Length);
                }
            }
            catch (Exception) { }

            return decryptedText;
        }

        public void WriteEncryptedFile(string text, string filePath) {
            WriteEncryptedFile(text, filePath, false);
        }

        public void WriteEncryptedFile(string text, string filePath, bool raw) {
            StreamWriter sw = null;
            try {
                // When the file is missing, its folder is created first; otherwise the old file is
                // deleted before the new ciphertext is written.
                if (!File.Exists(filePath)) {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                }
                else {
                    File.Delete(filePath);
                }
                sw = new StreamWriter(filePath, false);
                // When this machine's key came from the volume serial, the text written starts
                // with the alternative-key prefix.
                sw.Write(Encrypt(text, raw));
            }
            catch (Exception ex) {
                throw new Exception("Was not possible to write the file " + filePath, ex);
            }
            finally {
                if (sw != null) {
                    sw.Close();
                }
            }
        }

        public string ReadEncryptedFile(string filePath) {
            return ReadEncryptedFile(filePath, false);
        }

        public string ReadEncryptedFile(string filePath, bool raw) {
            // A missing file yields null, the same result as a file that fails to decrypt.
            if (!File.Exists(filePath)) {
                return null;
            }

            string text = null;
            try {
                text = Decrypt(File.ReadAllText(filePath), raw);
                return text;
            }
            catch (Exception ex) {
                // Only errors from reading the file reach this point, because Decrypt catches its
                // own failures.
                throw new Exception("Was not possible to read the file " + filePath, ex);
            }
        }

        #endregion
    }
}
