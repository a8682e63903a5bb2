/*
 * Wraps a caller's list of sales tax code models in one settable property.
 */
using System.Collections.Generic;

namespace BelraTro.PopUpPages
{
    public class DisplayActionViewModel
    {
        public List<Models.SalesTaxCode> DisplayActions { get; set; }   
        public DisplayActionViewModel(List<Models.SalesTaxCode> strings)
        {
            // Keeps the caller's list reference, not a copy, and accepts null unchecked.
            DisplayActions = strings;
        }
    }
}
