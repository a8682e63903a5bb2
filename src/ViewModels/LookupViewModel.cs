/*
 * Three enums list the email screens for separate groups, and each member carries a Description
 * attribute holding a readable label.
 */
using System.ComponentModel;

namespace BelraTro.ViewModels
{
    /// <summary>
    /// Members have no explicit values, so they number from zero in order: CallPlan is 0 and
    /// SalesOrders is 6.
    /// </summary>
    public enum EnumSFAEmailScreens
    {
        [Description("Call Plan")]
        CallPlan,
        [Description("Submitted Orders")]
        SubmittedOrder,
        [Description("Invoices")]
        Invoice,
        [Description("Product Catalog")]
        Catalog,
        [Description("Order Guide")]
        OrderGuide,
        [Description("From Email Setting")]
        FromEmailSetting,
        [Description("Sales Orders")]
        SalesOrders
    }
    public enum EnumLoaderEmailScreens
    {
        [Description("Truck Loading")]
        TruckLoading,
        [Description("Delivery")]
        Delivery,
        [Description("Invoice Pre Delivery")]
        InvoicePreDelivery,
        /// <summary>
        /// Because Invoices sits here, FromEmailSetting is 4 in this enum but 3 in
        /// EnumRMEmailScreens.
        /// </summary>
        [Description("Invoices")]
        Invoices,
        [Description("From Email Setting")]
        FromEmailSetting
    }

    public enum EnumRMEmailScreens
    {
        [Description("Truck Loading")]
        TruckLoading,
        [Description("Delivery")]
        Delivery,
        [Description("Invoice Pre Delivery")]
        InvoicePreDelivery,        
        [Description("From Email Setting")]
        FromEmailSetting
    }
}
