/*
 * Five named constants whose default underlying values run from zero for Inventory to four for
 * Subtotal.
 */
namespace BelraTro.Helpers
{
    public enum ItemTypeEnum
    {
        Inventory,
        SalesTax,
        SalesTaxGroup,
        Discount,
        Subtotal
    }
}
