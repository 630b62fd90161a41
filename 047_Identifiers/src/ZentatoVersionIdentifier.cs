/*
 * Maps versions 11 to 19 to a single digit by subtracting 10, and maps a digit back by adding 10.
 */
using System;

namespace Identifiers
{
    public static class ZentatoVersionIdentifier
    {
        public static string GetIdentifier(int zentatoVersion)
        {
            // Both bounds are exclusive, so 10 and 20 are rejected and the result is always one
            // character; for example, 15 gives "5".
            if (zentatoVersion <= 10 || zentatoVersion >= 20)
            {
                throw new ArgumentException("Invalid zentato version. Must be greater than 10 and less than 20 ", "zentatoVersion");
            }

            int zentatoVersionBaseCode = 10;

            return (zentatoVersion - zentatoVersionBaseCode).ToString();
        }

        public static int GetZentatoVersion(int identifier)
        {
            if (identifier < 1 && identifier > 9)
            {
                throw new ArgumentException("Invalid identifier", "identifier");
            }

            int zentatoVersionBaseCode = 10;

            return (identifier + zentatoVersionBaseCode);
        }
    }
}
