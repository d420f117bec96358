/*
 * Payout origins; implicit values run 0, 1, 2 in declaration order.
 */
namespace RennoVik.Api.Internal.Entities.Enums
{
    public enum PayoutOriginEnum
    {
        CIR_360,
        CIR_360APP,
        CIR_360INT,
    }
}
