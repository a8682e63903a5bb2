/*
 * Holds one user's position record, with longitude and latitude kept as strings that this class
 * never parses or range-checks.
 */
namespace BelraTro
{
    public class UserLocation
    {
        public string ID { get; set; }

        public string UserID { get; set; }

        public string longitude { get; set; }

        public string latitude { get; set; }

        public string Inserted { get; set; }

        public string Updated { get; set; }

        public string Active { get; set; }

        public string ClientID { get; set; }

        public string Role { get; set; }
    }
}
