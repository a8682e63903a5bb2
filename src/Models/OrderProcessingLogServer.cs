namespace BelraTro.Models
{
    /// <summary>
    /// OrderProcessingLog Server model class.
    /// For serialization Name case sensitivity is importent for matching with server DATA.
    /// </summary> 
    public class OrderProcessingLogServer
    {
        /// <summary>
        /// Every field starts empty or 0 so that values missing from the server data keep these
        /// defaults.
        /// </summary>
        public OrderProcessingLogServer()
        {
            this.ID = "";
            this.Status = 0;
            this.EventCode = "";
            this.EventTime = "";
            this.Notes = "";
            this.Identifier = "";
            this.TimeModified = "";
            this.IsDeleted = 0;
        }
        /// <summary>
        /// The names and letter case must match the server data. Status carries the same numbers as
        /// ProcessLogStatus.
        /// </summary>
        public string ID { get; set; }
        public int Status { get; set; }
        public string EventCode { get; set; }
        public string EventTime { get; set; }
        public string Notes { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
    }
}
