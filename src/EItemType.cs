/*
 * Item kinds take explicit values 0 to 4, so default(EItemType) is Inventory.
 */
namespace BelraTro
{
    public enum EItemType
    {
        Inventory = 0,
        SalesTax = 1,
        SalesTaxGroup = 2,
        Discount = 3,
        Subtotal = 4
    }
}
