/*
 * Plain row holder of string IDs and text columns plus three double amounts, with no logic.
 */
namespace BelraTro.Models
{
    public class PaymentReceiveGridProperty
    {
        /// <summary>
        /// No constructor sets defaults, so unset strings are null and amounts zero.
        /// </summary>
        public string ReceivePaymentId { get; set; }
        public string PaymentMethodId { get; set; }
        public string CustomerId { get; set; }
        public string SrNumber { get; set; }
        public string Ref { get; set; }
        public string ModeOfPayment { get; set; }
        public string Adj { get; set; }
        public string AdjustNote { get; set; }
        public double AdjustAmount { get; set; }
        public double Amount { get; set; }
        public double AdjustTotalAmount { get; set; }
        public string Delete { get; set; }
    }
}
