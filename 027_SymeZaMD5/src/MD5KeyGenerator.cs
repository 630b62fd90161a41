/*
 * Builds a chained key: each Compute hashes the previous key text plus the new input, so the
 * result depends on every input and on their order.
 */
using System;
using System.Text;

using System.Security.Cryptography;
using System.IO;

namespace SymeZa.MD5
{
	public class MD5KeyGenerator
	{
		public MD5KeyGenerator()
		{
		}

		private string m_keyGenerated = "";
		public string KeyGenerated
		{
			get { return m_keyGenerated; }
		}

		public void Reset()
		{
			m_keyGenerated = "";
		}

		public void Compute(string inputString)
		{
			// Null input leaves the key unchanged.
			if (inputString == null)
			{
				return;
			}
			MD5CryptoServiceProvider cripto = new MD5CryptoServiceProvider();
			MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(m_keyGenerated + inputString));
			m_keyGenerated = BitConverter.ToString(cripto.ComputeHash(memoryStream));
		}
	}
}
