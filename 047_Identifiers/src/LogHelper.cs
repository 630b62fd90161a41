/*
 * Gathers a full HardwareInfo XML dump at construction and later posts it, together with the
 * product code, serial number and login, to a web service through LogRepository.
 */
using Identifiers.Entities;
using Identifiers.Repositories;
using Symeza.DataAccess.Enums;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using Zentato.Net.Proxy;
using System.Net;
using System.Net.Http;

namespace Identifiers
{
    public class  LogHelper
    {
        private HardwareInformation _hardwareInformation = new HardwareInformation();

        /// <summary>
        /// All the WMI queries run here, so construction is slow and reflects the hardware at that
        /// moment. serialNumber and login may stay null.
        /// </summary>
        public LogHelper(string productCode, string serialNumber = null, string login = null)
        {
            HardwareInfo hardwareInfo = new HardwareInfo();

            hardwareInfo.LoadInformations();

            _hardwareInformation.XmlContent = hardwareInfo.ToString();
            _hardwareInformation.ProductCode = productCode;
            _hardwareInformation.SerialNumber = serialNumber;
            _hardwareInformation.Login = login;
        }

        public void Register(string serviceBaseUri, string user = null, string password = null)
        {
            NetworkCredential credential = null;

            // A credential is attached only when a user name is given; with a null or empty user
            // the request goes without one.
            if (!string.IsNullOrEmpty(user))
            {
                credential = new NetworkCredential(user, password);
            }

            HttpClientHandler httpClientHandler = new HttpClientHandler
            {
                Credentials = credential,
                Proxy = ProxyConfig.Load().WebProxy,
                UseProxy = ProxyConfig.Load().UseProxy
            };

            // The requester is built with the Json media type and with the handler above, which
            // carries the credential and proxy settings.
            LogRepository repository = new LogRepository(new WebApiRequester(eMediaType.Json, httpClientHandler), serviceBaseUri);

            repository.PostLog(_hardwareInformation);
        }
    }
}
