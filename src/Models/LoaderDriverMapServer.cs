/*
 * A plain data class, not derived from GenericItem, holding string identifiers, a name, an access
 * token, a modified time and a delete flag; the constructor sets every string to empty and
 * IsDeleted to zero, so no property starts null.
 */
using BelraTro.Helpers;
using Newtonsoft.Json;

namespace BelraTro.Models
{
    public class LoaderDriverMapServer 
    {
        public LoaderDriverMapServer()
        {
            this.ID = "";
            this.Identifier = "";
            this.Name = "";
            this.LoaderID = "";
            this.DriverID = "";
            this.ProgramId = "";
            this.LoaderAccessToken = "";

            this.TimeModified = "";
            this.IsDeleted = 0;
        }
        public string ID { get; set; }
        public string Name { get; set; }
        public string Identifier { get; set; }
        public string TimeModified { get; set; }
        public int IsDeleted { get; set; }
        public string LoaderID { get; set; }
        public string DriverID { get; set; }
        public string ProgramId { get; set; }
        public string LoaderAccessToken { get; set; }



    }
}
