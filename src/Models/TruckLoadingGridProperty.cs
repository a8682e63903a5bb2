/*
 * Holds the values for one truck-loading row: order and customer references, quantities, amounts,
 * tax data, ship-method and address text, dates and several status fields. It has no constructor
 * or behaviour, so strings start as null, numbers as zero and bools as false until whichever code
 * builds the row fills them.
 */
using Microsoft.Extensions.Primitives;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    public class TruckLoadingGridProperty
    {
        /// <summary>
        /// The item and quantity counts are doubles here, while TotalSOQty is kept as a string.
        /// </summary>
        public double ItemNumber
        {
            get; set;
        }
        public double ItemNumberTruckQty
        {
            get; set;
        }
        public double BackOrderQty
        {
            get; set;
        }
        public double ItemCount
        {
            get; set;
        }
        public string TotalSOQty
        {
            get; set;
        }
        public string TaxItemId
        {
            get; set;
        }

        public string TaxName
        {
            get; set;
        }

        /// <summary>
        /// Tax data sits beside the order references; TaxPercent is a double, and TaxItemId and
        /// TaxName are text.
        /// </summary>
        public double TaxPercent
        {
            get; set;
        }
        public string SalesOrderLocalId
        {
            get; set;
        }
        public string SalesOrderSupId
        {
            get; set;
        }
        public string CustomerName
        {
            get; set;
        }

        public string ShippingAddress
        {
            get; set;
        }
        public string CustomerAccount
        {
            get; set;
        }
        public string RouteId
        {
            get; set;
        }

        public string SalesCallId
        {
            get; set;
        }

        public string SalesOrderId
        {
            get; set;
        }
        public string RadiusOrderNumber
        {
            get; set;
        }
        public string ReferenceNumber
        {
            get; set;
        }
        public string RepNotes
        {
            get; set;
        }
        public string PONumber
        {
            get; set;
        }
        public string CustomerId
        {
            get; set;
        }
        public string ShipToAddressId
        {
            get; set;
        }
        public double TotalAmount
        {
            get; set;
        }
        public double GrossTotal
        {
            get; set;
        }
        public bool IsDelivered
        {
            get; set;
        }
        public string ShipMethodId
        {
            get; set;
        }
        public string SyncStatus
        {
            get; set;
        }
        public string PsSyncStatus
        {
            get; set;
        }

        /// <summary>
        /// Typed with the OrderStatus type nested in SalesOrderBase, whereas Status and
        /// SalesOrderLocalStepStatus are plain ints.
        /// </summary>
        public SalesOrderBase.OrderStatus SalesOrderStatus
        {
            get; set;
        }

        public int SalesOrderLocalStepStatus
        {
            get; set;
        }

        public string ShipDate
        {
            get; set;
        }
        public string TxnDate
        {
            get; set;
        }
        public int Status
        {
            get; set;
        }
        /// <summary>
        /// The internal setter means only code in the same assembly can assign InvoiceId; every
        /// other property here has a public setter.
        /// </summary>
        public string InvoiceId
        {
            get; internal set;
        }
        public int OrdType
        {
            get; set;
        }
        public string OriginalSalesOrderId
        {
            get; set;
        }
        /// <summary>
        /// An int rather than a bool, like RowColorStatus and OrdType; the values it takes are not
        /// defined here.
        /// </summary>
        public int Editted
        {
            get; set;
        }
        public int RowColorStatus
        {
            get; set;
        }

        public string MainAddress
        {
            get; set;
        }

        public string ShipMethod
        {
            get; set;
        }
        public string Delivery
        {
            get; set;
        }
        public double Amount
        {
            get; set;
        }

        /// <summary>
        /// IsChecked and IsDelivered are the only bool members of this class.
        /// </summary>
        public bool IsChecked
        {
            get; set;
        }
        public string PickingStatus
        {
            get; set;
        }

        public string Column6
        {
            get; set;
        }

    }
}
