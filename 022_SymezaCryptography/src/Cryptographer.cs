using System;
using System.Collections.Generic;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Management;

namespace Symeza.Cryptography
{
    /// <summary>
    /// Used to provide access to the cryptography functions.
    /// </summary>
    /// <remarks>
    /// When no key is given, the cryptographer uses the physical address of a
    /// network interface found in the results of the 
    /// <see cref="System.Net.NetworkInformation.NetworkInterface" /> class's
    /// <see cref="System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces" /> 
    /// method as the key.  The <see cref="System.Net.NetworkInformation.NetworkInterfaceType.Loopback"/>
    /// is removed from the result set.  If no network is available, the
    /// addresses of the physical network adapters are read through WMI.
    /// If a text cannot be decrypted, the next address is tried.
    /// 
    /// If no address can be found, an alternative key is created from the
    /// volume serial number of the drive holding the OS's SystemDirectory.
    /// Text encrypted with the alternative key starts with a header.
    /// </remarks>
    /// <example>
    /// This example decrypts an encrypted file on disk.
    /// <code>
    /// static void Main(string[] args)
    /// {
    ///   Cryptographer crypto = new Cryptographer();
    ///   string decrypted = crypto.ReadEncryptedFile(@"C:\Data\Encrypted.txt");
    /// }
    /// </code>
    /// </example>
    public class Cryptographer
    {
        internal bool TryAllMacAddresses { get; set; }

        private const string SALT_KEY = "SymezaCryptographer";
        private const string ALTERNATIVE_KEY_HEADER = "pCd-";

        #region Member Variables

        /// <summary>
        /// Gets or sets the encryption/ decryption key.
        /// </summary>
        private string m_key;

        /// <summary>
        /// Gets or sets the salt key.
        /// </summary>
        private string m_saltKey;

        /// <summary>
        /// Gets or sets a value indicating whether alternative key is used.
        /// </summary>
        private bool m_alternativeKeyUsed;

        /// <summary>
        /// Gets or sets a value indicating whether to use alternative key.
        /// </summary>
        private bool m_useAlternativeKey;

        /// <summary>
        /// The cryptor.
        /// </summary>
        private Rijndael m_cryptor;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Cryptographer"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="saltKey">The salt key.</param>
        public Cryptographer(string key, string saltKey)
        {
            m_key = key;
            m_saltKey = saltKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cryptographer"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        public Cryptographer(string key)
            : this(key, null)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cryptographer"/> class.
        /// </summary>
        /// <param name="useAlternativeKey">if set to <c>true</c> [use alternative key].</param>
        public Cryptographer(bool useAlternativeKey)
        {
            m_useAlternativeKey = useAlternativeKey;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Cryptographer"/> class.
        /// </summary>
        public Cryptographer()
        {
        }

        /// <summary>
        /// Gets the cryptor from the member field; but creates the cryptor
        /// if necessary.
        /// </summary>
        private Rijndael Cryptor
        {
            get
            {
                if (m_cryptor == null)
                {
                    InitializeCryptor();
                }

                return m_cryptor;
            }
            set
            {
                m_cryptor = value;
            }
        }

        /// <summary>
        /// Sets the key with generic value.
        /// </summary>
        private void SetKeyWithGenericValue()
        {
            if (String.IsNullOrEmpty(m_key))
            {
                TryAllMacAddresses = true;

                m_key = GenerateGenericKey();
            }
        }

        /// <summary>
        /// Cache of the mac addresses.
        /// </summary>
        private List<string> _macList;

        /// <summary>
        /// Index into the mac list.
        /// </summary>
        private int _currentIndex = 0;

        /// <summary>
        /// Index at which the current round of retries started.
        /// </summary>
        private int _startIndex = -1;
        
        /// <summary>
        /// Initializes the cryptor.
        /// </summary>
        /// <exception cref="System.Exception">Key is null</exception>
        private void InitializeCryptor()
        {
            SetKeyWithGenericValue();

            if (String.IsNullOrEmpty(m_key))
            {
                throw new Exception("Key is null");
            }

            m_cryptor = Rijndael.Create();

            // If we don't have a salt key; then use the salt key in the code
            if (String.IsNullOrEmpty(m_saltKey))
            {
                m_saltKey = SALT_KEY;
            }

            byte[] salt = Encoding.Unicode.GetBytes(m_saltKey);
            PasswordDeriveBytes derivedPassword = new PasswordDeriveBytes(m_key, salt);

            m_cryptor.Key = derivedPassword.GetBytes(32);
            m_cryptor.IV = derivedPassword.GetBytes(16);
        }

        
        /// <summary>
        /// Gets the MAC address.
        /// </summary>
        /// <returns></returns>
        private List<string> GetMacAddress()
        {
            List<string> macAddresses = new List<string>();

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();

                foreach (NetworkInterface nic in nics)
                {
                    if (nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        string address = nic.GetPhysicalAddress().ToString();

                        if (!string.IsNullOrEmpty(address))
                        {
                            macAddresses.Add(address);
                        }
                    }
                }
            }
            else
            {
                ManagementObjectSearcher query = new ManagementObjectSearcher("select * from Win32_NetworkAdapter where PhysicalAdapter=true");
                
                foreach (ManagementObject result in query.Get())
                {
                    if (result["MACAddress"] != null)
                    {
                        macAddresses.Add(result["MACAddress"].ToString().Replace(":", ""));
                    }
                }
            }

            return macAddresses;
        }

        /// <summary>
        /// Generates the generic key.
        /// </summary>
        /// <returns>The generated key</returns>
        private string GenerateGenericKey()
        {
            if (m_useAlternativeKey)
            {
                return GenerateAlternativeKey();
            }

            if (_macList == null)
            {
                _macList = GetMacAddress();
            }

            if (_macList.Count > 0)
            {
                return _macList[_currentIndex];
            }

            return GenerateAlternativeKey();
        }

        /// <summary>
        /// Generates the alternative key.
        /// </summary>
        /// <returns>An alternative key to use when the machine
        /// doesn't behave properly</returns>
        private string GenerateAlternativeKey()
        {
            string driveLetter = System.IO.Path.GetPathRoot(Environment.SystemDirectory).Replace("\\", string.Empty);
            ManagementObjectSearcher p = new ManagementObjectSearcher("SELECT * FROM Win32_logicaldisk where DeviceId = \"" + driveLetter + "\"");

            foreach (ManagementObject mo in p.Get())
            {
                object wert = mo["VolumeSerialNumber"];

                if (wert != null)
                {
                    m_alternativeKeyUsed = true;
                    return wert.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Tries again with another key, if available.
        /// </summary>
        /// <param name="textToDecrypt">The text to decrypt.</param>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        /// <returns></returns>
        private string TryAgain(string textToDecrypt, bool raw)
        {
            if (!TryAllMacAddresses)
            {
                return null;
            }

            if (_macList == null)
            {
                return null;
            }

            if (_macList.Count == 0)
            {
                return null;
            }

            if (_startIndex < 0)
            {
                _startIndex = _currentIndex;
            }

            _currentIndex = (_currentIndex + 1) % _macList.Count;

            Cryptor = null;
            m_key = null;

            if (_currentIndex == _startIndex)
            {
                _startIndex = -1;
                return null;
            }

            string result = Decrypt(textToDecrypt, raw);
            _startIndex = -1;

            return result;
        }

        #region Methods

        /// <summary>
        /// Encrypts the given clear text.
        /// </summary>
        /// <param name="textToEncrypt">The text to encrypt.</param>
        /// <returns>The encrotped text for the given value</returns>
        public string Encrypt(string textToEncrypt)
        {
            return Encrypt(textToEncrypt, false);
        }

        /// <summary>
        /// Encrypts the given clear text.
        /// </summary>
        /// <param name="textToEncrypt">The text to encrypt.</param>
        /// <param name="raw">if set to true the text will be converted
        /// using Default encoding and the encrypted byte array using code
        /// page 1252, which keeps every byte.  This would place funny
        /// characters into the file.</param>
        /// <returns>The encrotped text for the given value</returns>
        public string Encrypt(string textToEncrypt, bool raw)
        {
            if (Cryptor == null)
            {
                return null;
            }

            byte[] clearTextBytes = null;

            if (raw)
            {
                clearTextBytes = Encoding.Default.GetBytes(textToEncrypt);
            }
            else
            {
                clearTextBytes = Encoding.Unicode.GetBytes(textToEncrypt);
            }
            
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, Cryptor.CreateEncryptor(), CryptoStreamMode.Write);

            cs.Write(clearTextBytes, 0, clearTextBytes.Length);
            cs.Close();

            byte[] encryptedData = ms.ToArray();
            ms.Close();

            if (raw)
            {
                return (m_alternativeKeyUsed ? ALTERNATIVE_KEY_HEADER : "") 
                    + Encoding.GetEncoding(1252).GetString(encryptedData);
            }

            return (m_alternativeKeyUsed ? ALTERNATIVE_KEY_HEADER : "")
                    + Convert.ToBase64String(encryptedData);
        }

        /// <summary>
        /// Writes the encrypted file.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="filePath">The file path to write the encryptet text.</param>
        public void WriteEncryptedFile(string text, string filePath)
        {
            WriteEncryptedFile(text, filePath, false);
        }

        /// <summary>
        /// Writes the encrypted file.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        public void WriteEncryptedFile(string text, string filePath, bool raw)
        {
            StreamWriter sw = null;

            try
            {
                // Determine if the directory exists; create it if necessary
                if (!File.Exists(filePath))
                {
                    string directory = Path.GetDirectoryName(filePath);

                    if (!String.IsNullOrEmpty(directory))
                    {
                        Directory.CreateDirectory(directory);
                    }
                }
                else
                {
                    File.Delete(filePath);
                }

                // Write the encrpted string to the file path
                sw = new StreamWriter(filePath, false);
                sw.Write(Encrypt(text, raw));
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to write the file " + filePath, ex);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }

        /// <summary>
        /// Decrypts the text.
        /// </summary>
        /// <param name="textToDecrypt">The text to decrypt.</param>
        /// <returns>The decrypted test for the given value</returns>
        public string Decrypt(string textToDecrypt)
        {
            return Decrypt(textToDecrypt, false);
        }

        /// <summary>
        /// Decrypts the text.
        /// </summary>
        /// <param name="textToDecrypt">The text to decrypt.</param>
        /// <param name="raw">if set to true the text will be converted
        /// using Default encoding and the encrypted byte array using code
        /// page 1252, which keeps every byte.  This would place funny
        /// characters into the file.</param>
        /// <returns>The decrypted test for the given value</returns>
        public string Decrypt(string textToDecrypt, bool raw)
        {
            if (Cryptor == null)
            {
                return null;
            }

            // If the alternative key was used... the file
            // will indicate that with a string at the beginning
            // of the encrypted text
            if (textToDecrypt.StartsWith(ALTERNATIVE_KEY_HEADER))
            {
                m_alternativeKeyUsed = true;
                m_key = GenerateAlternativeKey();
                Cryptor = null;

                textToDecrypt = textToDecrypt.Replace(ALTERNATIVE_KEY_HEADER, String.Empty);
            }

            string decryptedData = null;

            try
            {
                byte[] byteArray = null;

                if (raw)
                {
                    byteArray = Encoding.GetEncoding(1252).GetBytes(textToDecrypt);
                }
                else
                {
                    // optimization
                    // If the the string's length is not a multiple of 4... return null.
                    if ((textToDecrypt.Length % 4) != 0)
                    {
                        return decryptedData;
                    }

                    byteArray = Convert.FromBase64String(textToDecrypt);
                }

                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, Cryptor.CreateDecryptor(), CryptoStreamMode.Write);
                cs.Write(byteArray, 0, byteArray.Length);
                cs.Close();

                byte[] decryptedBytes = ms.ToArray();
                if (raw)
                {
                    decryptedData = Encoding.Default.GetString(decryptedBytes, 0, decryptedBytes.Length);
                }
                else
                {
                    decryptedData = Encoding.Unicode.GetString(decryptedBytes, 0, decryptedBytes.Length);
                }
            }
            catch (Exception)
            {
                return TryAgain(textToDecrypt, raw);
            }

            if (String.IsNullOrEmpty(decryptedData))
            {
                return TryAgain(textToDecrypt, raw);
            }

            return decryptedData;
        }

        /// <summary>
        /// Reads the encrypted file.
        /// </summary>
        /// <param name="filePath">The file path to the encrypted file.</param>
        /// <returns>The decrypted file content</returns>
        public string ReadEncryptedFile(string filePath)
        {
            return ReadEncryptedFile(filePath, false);
        }

        /// <summary>
        /// Reads the encrypted file.
        /// </summary>
        /// <param name="filePath">The file path to the encrypted file.</param>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        /// <returns>The decrypted file content</returns>
        public string ReadEncryptedFile(string filePath, bool raw)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }

            string decrypted = null;

            try
            {
                decrypted = Decrypt(File.ReadAllText(filePath), raw);

                return decrypted;
            }
            catch (Exception ex)
            {
                throw new Exception("Unable to read the file " + filePath, ex);
            }
        }

        #endregion
    }
}
