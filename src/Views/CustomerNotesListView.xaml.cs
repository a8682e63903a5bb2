/*
 * Receives a CustomerAccountViewModel through Shell query navigation and makes that same instance
 * the page's binding context as soon as the property is set.
 */
using BelraTro.CustomControls;

namespace BelraTro.Views;

[QueryProperty(nameof(PassedVM), nameof(PassedVM))]
public partial class CustomerNotesListView : MasterContentPage
{
    CustomerAccountViewModel passedVM, vm;
    public CustomerAccountViewModel PassedVM
    {
        get => passedVM;
        set
        {
            passedVM = value;
            OnPropertyChanged(nameof(PassedVM));
            DataParameterCalled(passedVM);
        }
    }
    /// <summary>
    /// Assigns one instance to both vm and BindingContext, so a null value clears both.
    /// </summary>
    internal void DataParameterCalled(CustomerAccountViewModel viewModel) => BindingContext = vm = viewModel;
    public CustomerNotesListView()
    {
        InitializeComponent();
    }
}
