/*
 * Holds a settable column name and column id pair, with no logic.
 */
namespace BelraTro
{
    public class GridFilter
    {
        public string FilterColumnName { get; set; }
        public string FilterColumnId { get; set; }
    }
}
