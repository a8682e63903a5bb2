/*
 * Holds the same custom field columns as InvoiceLineItemCustomFieldsData plus an ID, as a plain
 * property bag with no GenericItem base, no AddField registration and no name-based accessors, so
 * its values are read and written only through the properties.
 */
namespace BelraTro.Models
{
    public class InvoiceLineItemCustomeFieldsDataServer
    {
        public string ID { get; set; }
        public string OwnerID { get; set; }
        public string CustomFieldId { get; set; }
        public string CustomFieldIdentifier { get; set; }
        public string DataExtValue { get; set; }
        public string InvoiceId { get; set; }
        public string InvoiceIdentifier { get; set; }
        public string InvoiceLineItemId { get; set; }
        public string InvoiceLineItemIdentifier { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        public long ITimeModified { get; set; }

        /// <summary>
        /// Sets every string to string.Empty and every number to zero, so no property is null after
        /// construction.
        /// </summary>
        public InvoiceLineItemCustomeFieldsDataServer()
        {
            ID = string.Empty;
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            InvoiceId = string.Empty;
            InvoiceLineItemId = string.Empty;
            TimeModified = string.Empty;
            InvoiceIdentifier = string.Empty;
            InvoiceLineItemIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0L;
            IsDeleted = 0;
            IsActive = 0;
        }
    }
}
