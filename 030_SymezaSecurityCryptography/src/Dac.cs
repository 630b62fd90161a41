/*
 * Reduces a string to one check character from a position-weighted sum.
 */
using System;

namespace Symeza.Security.Cryptography
{
	public static class Dac
	{
		public static string GetDac (string code)
		{
			int count = code.Length;
			int result = 0, tmp = 0;
			for (var index = 0; index < count; index++) {
				if (char.IsDigit(code[index])) {
					// Convert.ToInt32 on a char yields its code, so '0' counts 48.
					tmp = Convert.ToInt32(code [index]);
				} else {
					tmp = code [index] - 65 + 10;
				}
				result += (37 - index) * tmp;
			}
			if (result != 0) {
				var mod = result % 35;
				// Yields 1 to 35: 1-9 as digits, 10-35 as 'A'-'Z'.
				mod = 35 - mod;
				return mod <= 9 ? mod.ToString() : ((char)(65 + (mod - 10))).ToString ();;
			}
			return "0";
		}
	}
}
