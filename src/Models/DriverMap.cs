/*
 * Plain holder of string values that pairs ship-method fields with user fields. It has no
 * behavior, field registration or persistence hooks of its own.
 */
namespace BelraTro.Models
{
    public class DriverMap
    {
        public string UserRoleId { get; set; }
        public string ShipMethodId { get; set; }
        public string ShipMethod { get; set; }
        public string TMID { get; set; }
        public string QbMapId { get; set; }
        public string UserId { get; set; }
        public string UserName { get; set; }
        public string DriverWithUser { get; set; }
    }
}
