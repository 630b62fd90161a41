/*
 * Separates commercial from financial order approval. It is a plain enum with no data contract
 * attributes.
 */
namespace Symeza.Entities.Enums
{
    public enum eOrderApprovalStatusType
    {
        Commercial = 1,
        Financial = 2,
    }
}
