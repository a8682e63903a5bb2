namespace BelraTro.Models
{
    /// <summary>
    /// A customer as GetCustomerById reads it, plus the name of its shipping address.
    /// </summary>
    public class CustomerModel : Customer
    {
        public string ShippingAddresName { get; set; }
    }
}
