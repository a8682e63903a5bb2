/*
 * Plain property bag for one order guide item: string IDs, text timestamps and two int flags, with
 * no database or setter logic.
 */
namespace BelraTro.Models
{
    /// <summary>
    /// OrderGuideItem Server model class.
    /// For serialization Name case sensitivity is importent for matching with server DATA.
    /// </summary>
    public class OrderGuideItemServer
    {
        /// <summary>
        /// Sets every string to empty and every int to zero, so fields not later assigned are empty
        /// rather than null.
        /// </summary>
        public OrderGuideItemServer()
        {
            this.ID = "";
            this.SalesRepCustomerRelationId = "";
            this.ItemId = "";
            this.UnitOfMeasureId = "";
            this.Identifier = "";
            this.TimeModified = "";
            this.TimeCreated = "";
            this.IsDeleted = 0;
            this.IsActive = 0;
        }
        /// <summary>
        /// Unlike OrderGuideItem, this adds ID and has no SyncPending or tick fields.
        /// </summary>
        public string ID { get; set; }
        public string SalesRepCustomerRelationId { get; set; }
        public string ItemId { get; set; }
        public string UnitOfMeasureId { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public string TimeCreated { get; set; }
        public int IsDeleted { get; set; }
        public int IsActive { get; set; }
    }
}
