using System;
using System.Text;

namespace Symeza.Cryptography
{
    public class CryptographicTools
    {
		#region Ascended Numbers Algorithm

		public static string EncodeNumber(string number, int code)
		{
			// This restricts code to -9..9. C# keeps the sign of a negative operand under %.
			code %= 10;

			ASCIIEncoding encoding = new ASCIIEncoding();
			byte[] bytes = encoding.GetBytes(number);

			for (int i = 0; i < bytes.Length; i++)
			{
				// Since 48 % 10 == 8, adding 5 shifts the digit by 3, plus 8*i plus code, mod 10.
				// Example: '7', i=0, code=2: (55+5+0+2)%10=2, giving '2'.
				bytes[i] = (byte)((bytes[i] + 5 + (i * 8) + code) % 10);
                bytes[i] += 48;
			}

			return encoding.GetString(bytes);
		}

        public static string DecodeNumber(string number, int code)
        {
			code %= 10;

			int temp;
			ASCIIEncoding encoding = new ASCIIEncoding();
			byte[] bytes = encoding.GetBytes(number);

			for (int i = 0; i < bytes.Length; i++)
			{
				bytes[i] -= 48;
				// This inverts EncodeNumber for digit strings only. Example: '2', i=0, code=2:
				// (2-3-0-2)%10=-3, which wraps to 7, giving '7'.
				temp = (bytes[i] - 3 - (i * 8) - code) % 10;

				if (temp < 0)
				{
					temp += 10;
				}

                temp += 48;
				bytes[i] = (byte)temp;
			}

			return encoding.GetString(bytes);
        }

		#endregion

		#region Caesar Algorithm

		public static string EncodeLetters(string number)
		{
			return EncodeLetters(number, 0);
		}

		public static string EncodeLetters(string number, byte position)
		{
			byte temp;
			string encoded = "";

            for (byte i = 0; i < number.Length; i++)
			{
				// Maps '0'..'9' to 'A'..'J', then shifts by index and position. Example: "12" with
				// position 0 gives "BD".
				temp = Convert.ToByte(number.Substring(i, 1)[0] - '0' + 'A');
				temp += i;
				temp += position;

				encoded += ((char)temp).ToString();
			}

			return encoded;
		}

		public static string DecodeLetters(string letters)
		{
			return DecodeLetters(letters, 0);
		}

		public static string DecodeLetters(string letters, byte position)
		{
			byte temp;
			string encoded = "";

            for (byte i = 0; i < letters.Length; i++)
			{
				// This is the inverse of EncodeLetters. Example: "BD" gives "12".
				temp = Convert.ToByte(letters.Substring(i, 1)[0] + '0' - 'A');
				temp -= i;
				temp -= position;

				encoded += ((char)temp).ToString();
			}

			return encoded;
		}

		public static char EncodeLetter(char number, byte position)
		{
			byte temp = Convert.ToByte(number - '0' + 'A');
			temp += position;

			return (char)temp;
		}

		public static char DecodeLetter(char letter, byte position)
		{
			byte temp = Convert.ToByte(letter + '0' - 'A');
			temp -= position;

			return (char)temp;
		}
		
		#endregion

		#region Validation

		/// <summary>
		/// Calculates the Digito Autoverificador del codigo based on a code.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <returns>The Digito Autoverificador</returns>
		public static string DAC(string code)
		{
			return DAC(code, 0);
		}

		/// <summary>
		/// Calculates the Digito Autoverificador del codigo based on a code.
		/// </summary>
		/// <param name="code">The code.</param>
		/// <param name="modifier">The value added to the weighted sum.</param>
		/// <returns>The Digito Autoverificador</returns>
		public static string DAC(string code, int modifier)
		{
			int length = code.Length;
			int sum = 0;

			for (int i = 0; i < length; i++)
			{
				int value = 0;

				try
				{
					value = Convert.ToInt32(code.Substring(i, 1));
				}
				catch
				{
				}

				// Weights run 11, 10, 9… from the first character, and non-digits count as 0.
				sum += (11 - i) * value;
			}

			sum += modifier;

			// A zero sum, or a result of 10 or 11, gives "0". Example: "123" gives 11+20+27=58,
			// 58%11=3, 11-3=8, so "8".
			if (sum != 0)
			{
				int dac = sum % 11;
				dac = 11 - dac;

				if (dac <= 9)
				{
					return dac.ToString();
				}
			}

			return "0";
		}

        /// <summary>
        /// Either get the ASCII character between A and Z based on the given value as a string.
        /// </summary>
        /// <param name="num">A value as a string that will be used to convert to text</param>
        /// <returns>
        /// The given value (converted to an ASCII value) or the result of Mod %90 + 64 if the value is
        /// greater than 'Z'
        /// </returns>
		public static string ASS(string num)
		{
			// Convert.ToUInt16 throws on non-numeric, negative or over-65535 input.
			return ASS(Convert.ToUInt16(num));
		}

        /// <summary>
        /// Either get the ASCII character between A and Z based on the given value.
        /// </summary>
        /// <param name="num">A value that will be used to convert to text.  The value is first incremented by 65 to correspond correctly with ASCII.</param>
        /// <returns>
        /// The given value (converted to an ASCII value) or the result of Mod %90 + 64 if the value is
        /// greater than 'Z'
        /// </returns>
		public static string ASS(int num)
		{
			// 0 maps to 'A' and 25 to 'Z'. Larger values wrap: 26 gives 91, 91%90+64=65, so 'A'.
			num += 65;

            // Keep on computing while the resulting value is greater than 'Z'.
			while (num > 'Z')
			{
				num %= 90;
				num += 64;
			}

            // A little conversions to get the specified guy
		    System.Text.Encoding enc = System.Text.Encoding.ASCII;
            char[] chars;
            Byte[] bytes = new Byte[1];

            bytes[0] = Convert.ToByte(num);
            chars = enc.GetChars(bytes);

            // Return the ASCII character at index 0 as a string
            return chars[0].ToString();
		}

		#endregion
    }
}
