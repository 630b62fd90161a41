/*
 * Shortens a string of more than six characters to six, each from Dac.GetDac over one slice.
 */
using System;

namespace Symeza.Security.Cryptography
{
	public static class Compact
	{
		public static string CompactTo6 (string value)
		{ 
			if (string.IsNullOrEmpty(value)) {
				throw new ArgumentException("Cannot be a empty or null value", "value");
			}

			if (value.Length <= 6) {
				throw new ArgumentException("Should have more than 6 characters", "value");
			}

			var count = value.Length / 6;
			var result = string.Empty;
			// Slices are Length/6 long and the sixth takes the rest, so length 14 gives
			// 2,2,2,2,2,4.
			for (var index = 0; index <= 5; index ++) {
				if(index == 5) {
					result += Dac.GetDac(value.Substring(count * index));
				} else {
					result += Dac.GetDac(value.Substring(count * index, count));
				}
			}

			return result;
		}
	}
}
