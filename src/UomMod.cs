/*
 * Data holder made only of auto-properties: string identifiers and text, a double ratio, a boolean
 * flag, and converted quantity, rate and type values that nothing here computes.
 */
namespace BelraTro
{
   public class UomMod
    {
        public string Id { get; set; }
        public string RelatedUnitId { get; set; }
        public string UnitName { get; set; }


        public double Ratio { get; set; }
        public bool IsRelatedUnit { get; set; }
        public string UnitDescription { get; set; }
        public double ConvertedQty { get; set; }
        public double ConvertedRate { get; set; }
        public string ConvertedType { get; set; }
    } 
}
