/*
 * Contract for a source that supplies the extension validation Rules.
 */
using Zentato.Publisher.Validator.Models;

namespace Zentato.Publisher.Validator.Interfaces
{
    public interface IValidatorService
    {
        Rules GetRulesValidator();
    }
}
