/*
 * Hashes the concatenation of a list of strings in one pass and returns the digest as
 * hyphen-separated hex.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace SymeZa.MD5
{
	public class MD5BatchKeyGenerator
	{
		public MD5BatchKeyGenerator()
		{
		}

		private List<string> m_objects = new List<string>();
		public List<string> Objects
		{
			get { return m_objects; }
		}

		public string Compute()
		{
			// Lengths are summed only to size the builder; null entries add nothing here, and
			// Append skips them too.
			int maxLength = 0;
			foreach (string s in Objects)
			{
				if(s != null)
				{
					maxLength += s.Length;
				}
			}
			StringBuilder stringBuilder = new StringBuilder(maxLength);
			foreach (string s in Objects)
			{
				stringBuilder.Append(s);
			}
			string inputString = stringBuilder.ToString();
			MD5CryptoServiceProvider cripto = new MD5CryptoServiceProvider();
			MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(inputString));
			// BitConverter gives uppercase pairs joined by hyphens, 47 characters for 16 bytes; an
			// empty list hashes empty input.
			return BitConverter.ToString(cripto.ComputeHash(memoryStream));
		}
	}
}
