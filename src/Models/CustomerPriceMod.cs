namespace BelraTro.Models
{
    /// <summary>
    /// A customer price line as GetCustomerPriceList returns it, with the joined price level.
    /// </summary>
    public class CustomerPriceMod : CustomerPriceList
    {
        public string PriceLevelName { get; set; }
        public double PriceLevelPrice { get; set; }
    }
}
