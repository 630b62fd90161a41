/*
 * Removes two plugin components from a publication package list, in place. This happens only when
 * the license's current contract started on or after a fixed cutoff date and the product's system
 * plugins already grant the matching use rights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zentato.Entities;

namespace SelroLin.Infrastructure.App
{
    internal static class RealsceneAndRenderUpFix
    {
        internal static void Execute(List<PublicationPackageItem> publicationPackageItems)
        {
            var license = DataProvider.GetInstance().GetLicense(AppInfo.GetInstance().UpdateConfig.SerialNumber);
            // Nothing happens when the list, the license or its current contract is null. License
            // and product come from DataProvider's AppInfo cache when they are already loaded.
            if (publicationPackageItems != null && license != null && license.CurrentContract != null)
            {
                DateTime computerMigrationDate = new DateTime(2020, 4, 1);

                if (license.CurrentContract.StartDate < computerMigrationDate)
                {
                    return;
                }

                LicenseProduct licenseProduct = DataProvider.GetInstance().GetProduct(license.SerialNumber);
                if (licenseProduct != null)
                {
                    var systemPlugins = DataProvider.GetInstance().GetSystemPlugins(licenseProduct.Id);
                    if (systemPlugins != null)
                    {
                        // Each id is checked on its own: a system plugin with use-right product
                        // 3097 removes the items whose ComponentProductId is 3097, and 617 works
                        // the same way.
                        if (systemPlugins.Any(p => p.UseRightProductId == 3097))
                        {
                            publicationPackageItems.RemoveAll(p => p.ComponentProductId == 3097);
                        }
                    }

                    if (systemPlugins != null)
                    {
                        if (systemPlugins.Any(p => p.UseRightProductId == 617))
                        {
                            publicationPackageItems.RemoveAll(p => p.ComponentProductId == 617);
                        }
                    }
                }
            }
        }
    }
}
