/*
 * Holds one flat display row that mixes invoice header, line-item and order fields. It has no
 * logic, so every value comes from the code that fills it, and unset properties stay null, zero or
 * the enum's default.
 */
#pragma warning disable 1591
using System;

namespace BelraTro.Models
{
    public class InvoiceGridProperty
    {
        public string AccountNumber { get; set; }

        //Invoice
        public string InvoiceId { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ReferenceNumber { get; set; }
        public string RadiusNumber { get; set; }
        public string InvoiceReferenceNumber { get; set; }
        public string InvoiceRadiusNumber { get; set; }

        // Line Item
        public string ItemId { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string UOM { get; set; }
        public string Description { get; set; }
        public Double Quantity { get; set; }
        /// <summary>
        /// Rate is text while Quantity, Amount and Total are doubles, so any arithmetic on it needs
        /// parsing first.
        /// </summary>
        public string Rate { get; set; }
        public Double Balance { get; set; }
        public Double Amount { get; set; }
        public Double Total { get; set; }


        public string PONumber { get; set; }

        // Ceorders/////////////
        public string TxnDate { get; set; }
        public string ConfirmationDate { get; set; }
        public string ClientOrderNumber { get; set; }
        public string Synced { get; set; }

        /// <summary>
        /// Typed by the SalesOrderBase.OrderStatus enum rather than the int Status on Invoice, so
        /// copying from an Invoice needs a conversion.
        /// </summary>
        public SalesOrderBase.OrderStatus Status { get; set; }

        public string TaxItem { get; set; }
        public string TaxItemId { get; set; }
        public string TaxType { get; set; }

        public string UnitOfMeasureId { get; set; }
        public string OverrideUOMSetId { get; set; }

        /// <summary>
        /// Dates here are plain strings with no tick counterparts.
        /// </summary>
        public string DueDate { get; set; }

        public string Age { get; set; }

        public Double AmountPaid { get; set; }




    }
}
#pragma warning restore 1591
