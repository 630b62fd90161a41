using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using System.Collections.Generic;
using System.Linq;
using Zentato.Entities;

namespace SelroLin.Infrastructure.Repository
{
    /// <summary>
    /// The licences service: the licence of a serial number, its plugin licences and the date of
    /// its last update. Reads give null on failure.
    /// </summary>
    public class LicensesRepository : ResourcesRepository
    {
        private readonly string _url;

        public LicensesRepository(WebApiRequester webApiRequester, string url) : base(webApiRequester)
        {
            _url = url + "/Licenses";
        }

        public License GetLicense(string serialNumber)
        {
            try
            {
                return GetMany<License>(_url, data: new { serialNumber }).FirstOrDefault();
            }
            catch { return null; }
        }

        public List<License> GetPluginsLicenses(string serialNumber)
        {
            try
            {
                return GetMany<License>($"{_url}/{serialNumber}/Plugins").ToList();
            }
            catch { return null; }
        }

        public void PutLicenseLastUpdate(string serialNumber)
        {
            Put($"{_url}/{serialNumber}/LastUpdate").EnsureSuccessStatusCode();
        }
    }
}
