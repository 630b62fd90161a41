/*
 * Order states use the non-contiguous codes 1, 2, 5, 6 and 21, so any other integer cast here
 * matches no member.
 */
namespace Symeza.Entities.Enums
{
    public enum eOrderStatus
    {
        WaitingApproval = 1,
        PaymentConfirmed = 2,
        OrderCancelled = 5,
        OrderApproved = 6,
        OrderBilled = 21
    };
}
