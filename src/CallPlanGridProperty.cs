using BelraTro.Models;

namespace BelraTro
{
    /// <summary>
    /// A scheduled call as GetScheduledCalls and GetScheduledCallByCustomer return it, with the
    /// customer columns joined in. CreditLimit comes back as text ('No Limit' or a formatted sum).
    /// </summary>
    public class CallPlanGridProperty : ScheduledCall
    {
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ParentId { get; set; }
        public string StopTime { get; set; }
        public string CreditLimit { get; set; }
    }
}
