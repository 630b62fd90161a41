using System.IO;
using Zentato.Publication.Services.Upload;

namespace Zentato.Publisher.Infraestructure.App
{
    public static class AppInfo
    {
        /// <summary>The publications' temp folder, 004's (control lists, copies and deltas per component).</summary>
        public static readonly string TEMPPUBLISHERFOLDER = PublicationService.BASETEMPFOLDER;
    }
}
