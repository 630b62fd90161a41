namespace Zentato.Safety.IO.Configuration
{
    /// <summary>
    /// The product's model-type files, the ones that are kept encrypted in its System folder, and
    /// how many installed files an update encrypts again with its own version.
    /// </summary>
    public static class EncryptionConfig
    {
        public static readonly string[] FileExtensionsToEncrypt = { ".group", ".entity", ".material", ".model" };

        public const int TotalFilesToEncrypt = 10;
    }
}
