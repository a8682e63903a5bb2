/*
 * Holds the names, description, rate and amounts for one tax line as plain settable properties,
 * with no calculation of its own.
 */
namespace BelraTro
{
    public class TaxDetail
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Description { get; set; }
        public double TaxPercent { get; set; }
        public double ItemTotal { get; set; }
        public double TaxAmount { get; set; }
        public double Total { get; set; }
    }
}
