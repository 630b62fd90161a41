/*
 * Runs a one-time cleanup that deletes two cache files beside the configuration tree and then
 * leaves a marker file so that later calls return at once. Every exception is swallowed.
 */
namespace SelroLin.Infrastructure
{
    using SelroLin.JaldaRen;
    using System.IO;

    public static class LoginFix
    {
        public static void Execute(UpdateConfigurations updateConfig)
        {
            try
            {
                // Goes three levels up from the config file: for C:\a\b\c\d\config.xml this gives
                // C:\a\b.
                var rootPath = Directory.GetParent(Directory.GetParent(Directory.GetParent(updateConfig.ConfigFilePath).ToString()).ToString()).ToString();

                var loginFixPath = Path.Combine(rootPath, "loginFix.txt");

                if (File.Exists(loginFixPath))
                {
                    return;
                }

                var localCachePath = Path.Combine(rootPath, "LocalCache.dat");
                if (File.Exists(localCachePath))
                {
                    File.Delete(localCachePath);
                }

                var tokenCachePath = Path.Combine(rootPath, "TokenCache.dat");
                if (File.Exists(tokenCachePath))
                {
                    File.Delete(tokenCachePath);
                }

                // The marker is created only after both deletes succeed, so a failed delete leaves
                // no marker and the next call tries again.
                File.Create(loginFixPath).Dispose();

            }
            catch
            {
                //Ignora o erro
            }
        }
    }
}
