/*
 * Wraps a publications service and a vendor-update service behind the base repository's Get,
 * GetMany and Post calls. Lookup methods do not throw: on failure they return null, or an empty
 * string for the config text, so callers test for absence. The three authenticate methods post a
 * validation request and fold both success and failure into an OperationResult of success flag,
 * HTTP status code and response body, mapping transport failures to fixed codes. Base URLs come
 * from app settings with built-in fallbacks, and the component URLs are derived from the
 * publications URL.
 */
using System.Configuration;
using Symeza.DataAccess.RepositoryBase;
using Symeza.DataAccess.Services;
using Zentato.Entities;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Zentato.Publication.DTOs;
using Zentato.Publication.Entities.Results;
using System;
using Symeza.DataAccess.Exceptions;
using System.Net;

namespace Zentato.Publication.Repositories
{
    public sealed class PublicationsRepository : ResourcesRepository
    {
        /// <summary>
        /// Static so the instance field initializers below can build on it; C# does not let one
        /// instance field initializer read another.
        /// </summary>
        static readonly string _publicationsUrl = ConfigurationManager.AppSettings["publicationsService"] ?? "https://api.vendor.example/PublicationsService";
        readonly string _componentUrl = _publicationsUrl + "/Components";
        readonly string _productRelatedUrl = _publicationsUrl + "/ProductRelatedComponents";
        readonly string _updateFunctionUrl = ConfigurationManager.AppSettings["vendorUpdateService"] ?? "https://api.vendor.example/v1/VendorUpdate";
        public PublicationsRepository(WebApiRequester requester) : base(requester) { }

        /// <summary>
        /// Grabs the ProductRelatedComponent by the specified serialNumber and ProductId.
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="productId"></param>
        /// <returns></returns>
        public ProductRelatedComponent GetProductRelatedComponentByProductID(string serialNumber, int productId)
        {
            try
            {
                string url = $"{_updateFunctionUrl}/GetProductRelatedComponent?serialNumber={serialNumber}&productId={productId}";
                // Any exception from the call, whatever its cause, yields null.
                return base.Get<ProductRelatedComponent>(url);
            }
            catch (Exception) { return null; }
        }

        public ComponentType GetComponentType(int componentId)
        {
            try
            {
                return base.Get<ComponentType>($"{_componentUrl}/{componentId}/ComponentType");
            }
            catch
            {
                return null;
            }
        }

        public List<PublicationPackageItem> GetPublicationsPackage(int productId, string serialNumber, int componentId, string currentVersion = null)
        {
            try
            {
                string url = $"{_updateFunctionUrl}/Publisher/PublicationsPackage?productId={productId}&serialNumber={serialNumber}&componentId={componentId}";
                // currentVersion is added only when supplied. productId 5, serial ABC and
                // componentId 7 give
                // PublicationsPackage?productId=5&serialNumber=ABC&componentId=7, and
                // currentVersion 1.2 appends &currentVersion=1.2.
                if (currentVersion != null) { url += "&currentVersion=" + currentVersion; }

                return base.GetMany<PublicationPackageItem>(url).ToList();
            }
            catch { return null; }
        }

        public List<DTOs.PublicationPackageItemGetResponse> GetPublicationsPackage(string serialNumber)
        {
            try
            {
                var reqData = new
                {
                    serialNumber = serialNumber
                };

                // The serial number travels as the data object handed to GetMany against the bare
                // update-service URL, not in the path; a failure returns null.
                return base.GetMany<DTOs.PublicationPackageItemGetResponse>($"{_updateFunctionUrl}", data: reqData).ToList();
            }
            catch { return null; }
        }

        /// <summary>
        /// Consulta o ProductRelatedComponent na PublicationService
        /// </summary>
        /// <param name="componentId"></param>
        /// <returns></returns>
        public ProductRelatedComponent GetProductRelatedComponent(int componentId)
        {
            try
            {
                // Fetched by component id alone from the publications service, whereas
                // GetProductRelatedComponentByProductID asks the update service by serial and
                // product. Failures give null.
                return base.Get<ProductRelatedComponent>($"{_productRelatedUrl}/{componentId}");
            }
            catch { return null; }
        }

        public string GetConfigContent()
        {
            try
            {
                return base.Get<string>($"{_publicationsUrl}/Publisher/Config");
            }
            catch
            {
                // Failure yields an empty string instead of null, so callers receive a non-null
                // value in every case.
                return string.Empty;
            }
        }

        public OperationResult PostDownloaderAuthenticate(int accountId, int productId)
        {
            try
            {
                // Ids are sent as their decimal text because the request constructor takes
                // strings.
                DownloaderValidationRequest request = new DownloaderValidationRequest(accountId.ToString(), productId.ToString());

                HttpResponseMessage result = 
                    base.Post<DownloaderValidationRequest>(this._updateFunctionUrl + "/Downloader/Authenticate", request);

                // Success is true whenever Post returns without throwing, whatever the status
                // code. The body is read by blocking on .Result.
                return new OperationResult(true, (int)result.StatusCode, result.Content.ReadAsStringAsync().Result);
            }
            catch (WebApiResponseException exc)
            {
                // An API error keeps its HTTP status and carries no body.
                return new OperationResult(false, (int)exc.StatusCode, null);
            }
            catch (AggregateException aggExc)
            {
                // Blocking on tasks wraps failures in AggregateException. When the first inner
                // exception was itself caused by a WebException, the result is 412; otherwise it
                // is 500.
                if (aggExc?.InnerExceptions?.FirstOrDefault().InnerException is WebException)
                {
                    return new OperationResult(false, 412, null);
                }

                return new OperationResult(false, 500, null);
            }
            catch (Exception)
            {
                // Any other exception is reported as status 500 with no body.
                return new OperationResult(false, 500, null);
            }
        }

        public OperationResult PostPublisherAuthenticate(string serialNumber, int? componentId, int? productId)
        {
            try
            {
                PublisherValidationRequest request = 
                    new PublisherValidationRequest(serialNumber, componentId?.ToString(), productId?.ToString());

                HttpResponseMessage result = 
                    base.Post<PublisherValidationRequest>(this._updateFunctionUrl + "/Publisher/Authenticate", request);

                // Uses the same mapping as PostDownloaderAuthenticate: true with status and body
                // when Post returns, the API status on WebApiResponseException, 412 for a wrapped
                // WebException, and 500 otherwise.
                return new OperationResult(true, (int)result.StatusCode, result.Content.ReadAsStringAsync().Result);
            }
            catch (WebApiResponseException exc)
            {
                return new OperationResult(false, (int)exc.StatusCode, null);
            }
            catch (AggregateException aggExc)
            {
                if (aggExc?.InnerExceptions?.FirstOrDefault().InnerException is WebException)
                {
                    return new OperationResult(false, 412, null);
                }

                return new OperationResult(false, 500, null);
            }
            catch (Exception)
            {
                return new OperationResult(false, 500, null);
            }
        }

        public OperationResult PostUpdateAuthenticate(string serialNumber)
        {
            try
            {
                // Only the serial number is sent here; the result and error mapping match the
                // other two authenticate methods.
                UpdateValidationRequest request = new UpdateValidationRequest(serialNumber);

                HttpResponseMessage result =
                    base.Post<UpdateValidationRequest>(this._updateFunctionUrl + "/Update/Authenticate", request);

                return new OperationResult(true, (int)result.StatusCode, result.Content.ReadAsStringAsync().Result);
            }
            catch (WebApiResponseException exc)
            {
                return new OperationResult(false, (int)exc.StatusCode, null);
            }
            catch (AggregateException aggExc)
            {
                if (aggExc?.InnerExceptions?.FirstOrDefault().InnerException is WebException)
                {
                    return new OperationResult(false, 412, null);
                }

                return new OperationResult(false, 500, null);
            }
            catch (Exception)
            {
                return new OperationResult(false, 500, null);
            }
        }
    }

}
