/*
 * A plain data class with the same properties as SalesOrderCustomFieldsData plus a string ID, but
 * without the GenericItem field registry or accessors. Its constructor gives every property an
 * empty string or zero, so none starts as null.
 */
namespace BelraTro.Models
{
    public class SalesOrderCustomFieldsDataServer
    {
        public string ID { get; set; }
        public string OwnerID { get; set; }
        public string CustomFieldId { get; set; }
        public string CustomFieldIdentifier { get; set; }
        public string DataExtValue { get; set; }
        public string SalesOrderId { get; set; }
        public string SalesOrderIdentifier { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
        public string TimeCreated { get; set; }
        public string TimeModified { get; set; }
        public int SyncPending { get; set; }
        public long ITimeModified { get; set; }
        /// <summary>
        /// The base() call reaches only object's constructor, since the class declares no other
        /// base.
        /// </summary>
        public SalesOrderCustomFieldsDataServer() : base()
        {
            ID = string.Empty;
            OwnerID = string.Empty;
            CustomFieldId = string.Empty;
            CustomFieldIdentifier = string.Empty;
            DataExtValue = string.Empty;
            SalesOrderId = string.Empty;
            TimeModified = string.Empty;
            SalesOrderIdentifier = string.Empty;
            TimeCreated = string.Empty;
            SyncPending = 0;
            ITimeModified = 0;
            IsDeleted = 0;
            IsActive = 0;
        }
    }

}
