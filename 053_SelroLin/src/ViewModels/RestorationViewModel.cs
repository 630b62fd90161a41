using SelroLin.Infrastructure.Managers;
using SelroLin.Infrastructure.Observers;
using SelroLin.Resources;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelroLin.ViewModels
{
    /// <summary>
    /// The restoration page: the restoration points that RestorationManager keeps (each folder
    /// with its RecoveryVersion.txt) and the chosen one's version.
    /// </summary>
    public class RestorationViewModel : ObservableObject
    {
        private DirectoryInfo _selectedRestorationPoint;
        private string _description;

        public RestorationViewModel()
        {
            var restorationManager = new RestorationManager();
            RestorationPoints = restorationManager.RestorationDirectory.Exists
                ? new List<DirectoryInfo> { restorationManager.RestorationDirectory }.Where(d => File.Exists(Path.Combine(d.FullName, "Control.txt"))).ToList()
                : new List<DirectoryInfo>();
            _selectedRestorationPoint = RestorationPoints.FirstOrDefault();
            _description = _selectedRestorationPoint == null ? UpdateResources.RestorationDoesNotExist : GetVersion(_selectedRestorationPoint);
        }

        public List<DirectoryInfo> RestorationPoints { get; }

        public DirectoryInfo SelectedRestorationPoint
        {
            get => _selectedRestorationPoint;
            set
            {
                if (value != _selectedRestorationPoint)
                {
                    _selectedRestorationPoint = value;
                    RaisePropertyChanged(() => SelectedRestorationPoint);
                    Description = value == null ? UpdateResources.RestorationDoesNotExist : GetVersion(value);
                }
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (value != _description)
                {
                    _description = value;
                    RaisePropertyChanged(() => Description);
                }
            }
        }

        private static string GetVersion(DirectoryInfo restorationPoint)
        {
            string file = Path.Combine(restorationPoint.FullName, "RecoveryVersion.txt");
            return File.Exists(file) ? Newtonsoft.Json.JsonConvert.DeserializeObject<string>(File.ReadAllText(file)) : restorationPoint.Name;
        }
    }
}
