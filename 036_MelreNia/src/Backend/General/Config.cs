/*
 * Exposes the zentatoVersionForEncryption application setting as a static string, read once when
 * the class is first used.
 */
using System.Configuration;
using System.Diagnostics.Contracts;

namespace MelreNia.Backend.General
{
    public class Config
    {
        public static readonly string ZentatoVersionForEncryption =
             ConfigurationManager.AppSettings["zentatoVersionForEncryption"];
        }
 
}
