/*
 * Builds an identifier from a six-character machine identifier, two random parts and a one-digit
 * version code, with a Dac.GetDac value over that key inserted after its eighth character. The
 * machine part is either the compacted hardware hash or supplied by the caller. Because of the
 * random parts, repeated calls normally return different strings.
 */
using Identifiers.Interfaces;
using Symeza.Security.Cryptography;
using System;

namespace Identifiers
{
    public static class ZentatoIdentifier
    {
        /// <summary>
        /// Write-only; it forwards the logger to WmiHelper so that WMI failures during Get are
        /// reported.
        /// </summary>
        public static IExceptionLogger Logger
        {
            set
            {
                WmiHelper.Logger = value;
            }
        }

        public static string Get(int zentatoVersion)
        {
             var hardwareIdentifier = HardwareIdentifier.GetIdentifier();

            // An empty hash means no hardware data was found, and Get then returns an empty string
            // instead of throwing.
            if (string.IsNullOrEmpty(hardwareIdentifier))
            {
                return string.Empty;
            }

            return GetFullIdentifier(Compact.CompactTo6(hardwareIdentifier), zentatoVersion);
        }

        public static string Get(string machineIdentifier, int zentatoVersion)
        {
            return GetFullIdentifier(machineIdentifier, zentatoVersion);
        }

        private static string GetFullIdentifier(string machineIdentifier, int zentatoVersion)
        {
            if (machineIdentifier == null)
            {
                throw new ArgumentNullException("Cannot be a null value", "machineIdentifier");
            }

            if (machineIdentifier == string.Empty)
            {
                throw new ArgumentException("Cannot be a empty value", "machineIdentifier");
            }

            // This check runs before the random parts and the version code, so a bad length fails
            // before the version is checked.
            if (machineIdentifier.Length != 6)
            {
                throw new ArgumentException("Should have 6 characters ", "machineIdentifier");
            }

            // Layout: six machine characters, then the two random parts, then one version digit;
            // for version 15 the key ends in "5".
            var key =
                machineIdentifier +
                GetRandomIdentifier() +
                ZentatoVersionIdentifier.GetIdentifier(zentatoVersion);

            var dac = Dac.GetDac(key);
    
            // Insert dac on position 9 to improve user typing experience
            var fullIdentifier = key.Insert(8, dac);

            return fullIdentifier;
        }

        private static string GetRandomIdentifier()
        {
            string result = string.Empty;

            Random rand = new Random();

            // Two values from the same Random, each turned into text and passed through
            // Dac.GetDac.
            for (int i = 0; i < 2; i++)
            {
                result += Dac.GetDac(rand.Next().ToString());
            }

            return result;
        }
    }
}
