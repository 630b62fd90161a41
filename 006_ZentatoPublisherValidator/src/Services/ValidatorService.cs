/*
 * Supplies the validation rules by downloading JSON over HTTP from the validatorRulesPath app
 * setting, or from a built-in default URL, and deserialising it into Rules with Json.NET. The
 * service is reached through a lazily created single instance, and the rules are cached once
 * loaded.
 */
using System.Configuration;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Zentato.Publisher.Validator.Interfaces;
using Zentato.Publisher.Validator.Models;

namespace Zentato.Publisher.Validator.Services
{
    public class ValidatorService: IValidatorService
    {
        private static ValidatorService _instance;
        private Rules _rules;
        private const string VALIDATOR_RULES_PATH_JSON = "https://rules.example/publisher/rulesValidator.json";

        private ValidatorService() { }

        public static ValidatorService Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ValidatorService();
                }

                return _instance;
            }
        }

        public Rules GetRulesValidator()
        {
            // Once rules are loaded, later calls skip the network, so changed rules are not picked
            // up until a new process starts.
            if (_rules != null)
            {
                return _rules;
            }

            try
            {
                var req = (HttpWebRequest) WebRequest.Create(ConfigurationManager.AppSettings["validatorRulesPath"] ?? VALIDATOR_RULES_PATH_JSON);
                using (var response = (HttpWebResponse) req.GetResponse())
                using (var stream = response.GetResponseStream())
                using (var reader = new StreamReader(stream))
                {
                    var json = reader.ReadToEnd();
                    // If the document deserialises to null, nothing is cached and the next call
                    // downloads again.
                    _rules = JsonConvert.DeserializeObject<Rules>(json);
                }
            }
            catch (WebException exception)
            {
                // Only web errors are wrapped, with the original kept as the inner exception; JSON
                // parse errors propagate as thrown.
                throw new WebException("Error to get rules validator file", exception);
            }

            return _rules;
        }
    }
}
