/*
 * Holds the validation outcome, deactivate flag and plugin response, with the same values as
 * LicenseValidationGetResponse but without setters. The plugin response object is kept by
 * reference, so its public setters can still change it.
 */
using SelroLin.Model.Licenses.DTOs;
using SelroLin.Model.Licenses.Enums;

namespace SelroLin.Model.Licenses.Entities
{
    public class LicenseValidation
    {
        public LicenseResponse Response { get; private set; }
        public bool Deactivate { get; private set; }
        public LicensePluginGetResponse PluginGetResponse { get; private set; }

        public LicenseValidation(LicenseResponse response, bool deactivate, LicensePluginGetResponse pluginresponse)
        {
            Response = response;
            Deactivate = deactivate;
            PluginGetResponse = pluginresponse;
        }
    }
}
