/*
 * Provides the two order-list categories, submitted and unsent, for the orders screen.
 */
using System.Collections.ObjectModel;
using BelraTro.Models;

namespace BelraTro.ViewModels
{
    public class OrdersViewModel: BBaseViewModel
    {
        public ObservableCollection<String> Categories { get; private set; }

        public OrdersViewModel()
        {
            Categories = new ObservableCollection<string> { "Submitted Orders", "Unsent Orders" };
        }
    }
}
