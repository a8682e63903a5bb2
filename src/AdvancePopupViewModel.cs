/*
 * Loads a grid column list once at construction and exposes it, with two optional commands, as
 * bindable properties for an advance search popup.
 */
using BelraTro.Models;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using System.Linq;

namespace BelraTro
{
    /// <summary>
    ///  Advance popup page view model class
    /// </summary>
    public class AdvancePopupViewModel : BBaseViewModel
    {
        public AdvancePopupViewModel()
        {
            // Looks up the layout by the two keys shown and copies it into a new list.
            GridPropertyList = Radius360XGlobal.GetGridPropertyList("AdvanceSearch", "AdvanceSearchGrid").ToList();
            // Sets the no-data flag on construction; nothing in this class clears it.
            IsVisibleNoData = true;
        }
        public Command? SmalltoLargeCommand { get; set; }
        public Command? InvoiceDownloadCommand { get; set; }

        List<MasterGridCustom> gridPropertyList = new List<MasterGridCustom>();
        public List<MasterGridCustom> GridPropertyList
        {
            get => gridPropertyList;
            set => SetProperty(ref gridPropertyList, value);
        }
    }
}
