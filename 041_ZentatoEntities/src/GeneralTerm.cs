/*
 * A LegalTerm subtype with no members of its own, so it differs from LegalTerm only by type.
 */
namespace Zentato.Entities
{
    public class GeneralTerm : LegalTerm
    {
    }
}
