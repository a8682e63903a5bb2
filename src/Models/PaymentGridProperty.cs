/*
 * Holds a name and a double total, with no defaults or logic.
 */
namespace BelraTro.Models
{
    public class PaymentGridProperty
    {
        public string Name { get; set; }
        public double TotalAmount { get; set; }
    }
}
