/*
 * Nine named constants whose default underlying values run from zero for Item to eight for
 * ItemDuplicate.
 */
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public enum EnumCheckType
    {
        Item,
        WareHouse,
        Price,
        Quantity,
        Uom,
        PriceLevel,
        SalesTaxCode,
        TaxableItem,
        ItemDuplicate
    }
}
