/*
 * Chooses which date the cash discount calculation starts from.
 */
namespace SBO.Businesslogic.CashDiscount
{
    public enum CashDiscountBasedOn
    {
        PostingDate = 1,
        SystemDate = 2,
        DocumentDate = 3
    }
}
