using BelraTro.Models;

namespace BelraTro
{
    /// <summary>
    /// Shipping address extended with the joined address text, the default flag and its colour,
    /// like InventorySiteMod extends ItemSite.
    /// </summary>
    public class CustomerShippingAddressMod : CustomerShippingAddress
    {
        /// <summary>
        /// The same value as ID (a separate property would take the ID column from the query).
        /// </summary>
        public string Id { get => ID; set => ID = value; }
        public string Address { get; set; }
        public bool IsDefault { get; set; }
        public Color DefaultColor { get; set; }
    }
}
