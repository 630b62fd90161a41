using SelroLin.Components;
using SelroLin.Infrastructure.App;
using SelroLin.Model.Updates.Entities;
using Symeza.DataAccess.Infrastructure;
using System.Collections.Generic;
using System.IO;
using Zentato.Security.Providers;
using UpdateControlList = SelroLin.Components.UpdateControlList;

namespace SelroLin.Infrastructure.Helpers
{
    /// <summary>
    /// Tells the publications service which component versions are installed now, from the
    /// installed update control list.
    /// </summary>
    public static class InstalledVersionHelper
    {
        public static void SendDataToZentato()
        {
            AppInfo appInfo = AppInfo.GetInstance();
            string updateControlListFile = appInfo.GetData<string>(AppInfo.UPDATECONTROLLISTFILE);

            if (string.IsNullOrEmpty(updateControlListFile) || !File.Exists(updateControlListFile))
            {
                return;
            }

            UpdateControlList updateControlList = XmlObjectSerializer<UpdateControlList>.Load(updateControlListFile);
            if (updateControlList.ComponentControl == null || updateControlList.ComponentControl.Count == 0)
            {
                return;
            }

            var updates = new List<Updates>();
            foreach (ComponentControl componentControl in updateControlList.ComponentControl)
            {
                updates.Add(new Updates(appInfo.UpdateConfig.SerialNumber, componentControl.ComponentId, componentControl.Version, IdentityProvider.GetUserDefaultAccountId(), componentControl.LibraryId));
            }

            DataProvider.GetInstance().PostUpdates(updates);
        }
    }
}
