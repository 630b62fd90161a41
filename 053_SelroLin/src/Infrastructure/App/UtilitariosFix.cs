/*
 * Removes component 697 from a publication list, in place, depending on the installed program
 * version and on the installer entry's version; the same list object is returned.
 */
using System.Collections.Generic;
using System.Linq;
using Zentato.Entities;
using Zentato.Entities.Enums;
using SelroLin.Components.Extensions;

namespace SelroLin.Infrastructure.App
{
    public static class UtilitariosFix
    {
        public static List<PublicationPackageItem> Execute(List<PublicationPackageItem> publications)
        {
            if (publications == null || publications.Count == 0)
            {
                return publications;
            }

            // Without a Zentato installer entry the list is returned unchanged.
            PublicationPackageItem installer = publications.FirstOrDefault(component => component.eComponentType == eComponentType.Zentato);
            if (installer == null)
            {
                return publications;
            }

            string programVersion = DataProvider.GetInstance().GetProgramVersionByZentatoVersionFile();

            if (programVersion.CompareVersion("5.37") >= 0)
            {
                if (installer.PublicationVersion.CompareVersion("5.37.4") >= 0)
                {
                    publications.RemoveAll(p => p.ComponentId == 697);
                }
            }
            else
            {
                if (installer.PublicationVersion.CompareVersion("5.36.13") >= 0)
                {
                    publications.RemoveAll(p => p.ComponentId == 697);
                }
            }
           
            return publications;
        }
    }
}
