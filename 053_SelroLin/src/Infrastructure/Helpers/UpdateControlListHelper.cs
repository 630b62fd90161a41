using SelroLin.Infrastructure.App;
using System.IO;

namespace SelroLin.Infrastructure.Helpers
{
    /// <summary>
    /// The installed update control lists (updateControlList.list and the UpdateLists folder).
    /// </summary>
    public static class UpdateControlListHelper
    {
        /// <summary>
        /// Deletes the lists, so that the next check compares every component again.
        /// </summary>
        public static void DeleteUpdateControlListFiles()
        {
            string updateControlListFile = AppInfo.GetInstance().GetData<string>(AppInfo.UPDATECONTROLLISTFILE);
            if (!string.IsNullOrEmpty(updateControlListFile) && File.Exists(updateControlListFile))
            {
                File.Delete(updateControlListFile);
            }

            string updateControlListsPath = AppInfo.GetInstance().UpdateControlListsPath;
            if (!string.IsNullOrEmpty(updateControlListsPath) && Directory.Exists(updateControlListsPath))
            {
                Directory.Delete(updateControlListsPath, true);
            }
        }
    }
}
