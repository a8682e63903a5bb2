/*
 * Extends PriceLevelPerItem with a name, a price level's price and name kept as strings, and a
 * numeric ActualRate. It stores values only and has no logic.
 */
using BelraTro.Models;
using Microsoft.Maui.Graphics.Text;

namespace BelraTro
{
    public class PriceLevelPerItemModel : PriceLevelPerItem
    {
        public string Name
        {
            get;
            set;
        }
        public string PriceLavelPrice
        {
            get;
            set;
        }
        public string PriceLavelName
        {
            get;
            set;
        }
        public double ActualRate
        {
            get;
            set;
        }
    }
}
