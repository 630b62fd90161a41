/*
 * Keeps the current culture when its language is Portuguese, Spanish or English, otherwise uses
 * en-US, and applies it to the calling thread and to threads without their own culture.
 */
using System.Globalization;

namespace Zentato.Publisher.Globalization.Providers
{
    public sealed class CultureInfoProvider 
    {
        public static void SetCurrentCulture()
        {
            var currentThread = System.Threading.Thread.CurrentThread;

            var cultureInfo = GetDefaultCulture();

            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;
            // Without this, threads whose culture is not set explicitly would keep the system
            // culture.
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;

            currentThread.CurrentCulture = cultureInfo;
        }

        public static CultureInfo GetDefaultCulture()
        {
            var systemCulture = CultureInfo.CurrentCulture ?? CultureInfo.CurrentCulture ?? CultureInfo.InstalledUICulture;

            // For example, pt-BR is kept as is, while fr-FR falls through to en-US.
            if (
                systemCulture.TwoLetterISOLanguageName.ToLower().Equals("pt") || 
                systemCulture.TwoLetterISOLanguageName.ToLower().Equals("es") ||
                systemCulture.TwoLetterISOLanguageName.ToLower().Equals("en"))
            {
                return systemCulture;
            }
            else
            {
                return CultureInfo.CreateSpecificCulture("en-US");
            }
        }
    }
}
