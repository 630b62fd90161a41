/*
 * Picks one culture, limited to Portuguese, Spanish or English with en-US as fallback, and applies
 * it as the thread default and to the calling thread.
 */
using System;
using System.Globalization;
using System.Threading;

namespace Zentato.Globalization
{    
    public static class CultureInfoProvider
    {

        public static void SetCurrentCulture()
        {
            Thread currentThread = Thread.CurrentThread;
            Thread uiThread = Thread.CurrentThread;

            CultureInfo defaultCulture = GetDefaultCulture();

            // These set the default for threads that never set their own culture; the calling
            // thread is also assigned directly below.
            CultureInfo.DefaultThreadCurrentUICulture = defaultCulture;
            CultureInfo.DefaultThreadCurrentCulture = defaultCulture;

            var culture = defaultCulture;

            // Both variables hold the calling thread, so its UI and formatting cultures end up
            // identical.
            uiThread.CurrentUICulture = defaultCulture;
            currentThread.CurrentCulture = culture;
        }

        public static CultureInfo GetDefaultCulture()
        {
            var systemCulture = CultureInfo.CurrentUICulture
                                ?? CultureInfo.CurrentCulture
                                ?? CultureInfo.InstalledUICulture;

            // Only the language is compared, so regions pass through: pt-BR is returned unchanged,
            // while de-DE gives "de" and falls to en-US.
            if ((systemCulture.TwoLetterISOLanguageName.ToLower() == "pt")
                || (systemCulture.TwoLetterISOLanguageName.ToLower() == "es")
                || (systemCulture.TwoLetterISOLanguageName.ToLower() == "en"))
            {
                return systemCulture;
            }

            return CultureInfo.CreateSpecificCulture("en-US");
        }
    }
}
