/*
 * Code-behind for a popup that lists items for an order guide in a Telerik data grid and handles
 * its buttons. OnLoadAddItemPopup stores the authorization string, calls UpdateUI to make sure the
 * vendor and UOM collections and a LocalDataSource exist and to bind the grid and the view model,
 * then clears the search text and asks the view model to load items. The other handlers clear the
 * search text before a selection, remove the search filter from the shared data source, and show
 * or hide a backdrop with a button panel.
 */
using Telerik.Maui.Controls.Compatibility;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.PopUpPages;

using CommunityToolkit.Maui.Views;
using BelraTro.Handlers;
using BelraTro.Helpers;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Telerik.Maui.Controls;
using BelraTro.CustomControls;
using CellValueChangingEventArgs = Telerik.Maui.Controls.Compatibility.DataGrid.CellValueChangingEventArgs;
using RadDataGrid = Telerik.Maui.Controls.Compatibility.DataGrid.RadDataGrid;

/// <summary>
/// Add item Popup 
/// </summary>
public partial class AddItemOrderGuidePopUp : Popup
{
    #region Constructor 

    /// <summary>
    /// constructor
    /// </summary>
    public AddItemOrderGuidePopUp()
	{
		InitializeComponent();
    }


    /// <summary>
    /// UPdate UI
    /// </summary>
    public void UpdateUI()
    {
        if (VendorDataValues == null)
            VendorDataValues = [];
        if (UOMDataValues == null)
            UOMDataValues = [];

        // The data source is rebuilt when it or the descriptor list is missing; otherwise the
        // existing one is reused, so grouping, sorting and filtering carry over between openings.
        if (_dataSource is null || DataSourceStatesList is null)
        {
            _dataSource = new LocalDataSource(
                 collectionGroupDescriptors: DataSourceStatesList ?? new List<GroupDescriptor>(), 
                                                                  // Set grouping descriptors to the dataSource
                 collectionSortDescriptors: DataSourceStatesList ?? new List<SortDescriptor>(),    
                                                                  // Set sorting descriptors to the dataSource
                 collectionFilterDescriptors: DataSourceStatesList ?? new List<FilterDescriptor>(),
                                                                  // Set filtering descriptors to the dataSource
                 collectionAggregateDescriptors: (IEnumerable<AggregateDescriptor>)DataSourceStatesList!
             );

        }
        // Update the ItemsSource of the datagrid
        this.addItemDataGrid.ItemsSource = _dataSource;

        // Binding happens last, so the view model sees a grid whose ItemsSource is already set.
        BindingContext = _addItemOrderGuidePopUpVM;
    }


    /// <summary>
    /// On Load add item Popup method 
    /// </summary>
    /// <param name="authorize">Authorize Access</param>
    public async Task OnLoadAddItemPopup(string authorize)
    {
        try
        {
            _authorization = authorize;
            // UpdateUI runs before the load so the grid has a data source to show the loaded
            // items.
            UpdateUI();
            OGViewModel._singleTapGestureListenerOG = true;
            // Clearing the text first means a failure in the load usually lands in the
            // blank-search branch below and shows the no-data message.
            _addItemOrderGuidePopUpVM.AddItemSearchBarText = string.Empty;
            await _addItemOrderGuidePopUpVM.OnLoadAddItem(authorize);
        }
        catch (Exception ex)
        {
            // The no-data message is shown when the search text is blank and hidden when it has
            // text.
            if (string.IsNullOrWhiteSpace(_addItemOrderGuidePopUpVM.AddItemSearchBarText))
            {
                _addItemOrderGuidePopUpVM.IsVisibleNoDataOnAddItemPopup = true;
            }
            if (!string.IsNullOrWhiteSpace(_addItemOrderGuidePopUpVM.AddItemSearchBarText))
            {
                _addItemOrderGuidePopUpVM.IsVisibleNoDataOnAddItemPopup = false;
            }

            Helpers.MyHelpers.WriteToFile(ex.ToString());
            await Shell.Current.DisplayAlert("Exception", $"Internal exception error while clicking on add item. Try close and reopen AOC again.\n\nReason : {ex.Message}", "OK");
        }
    }
    #endregion


    #region Events
    /// <summary>
    /// Select buttons event
    /// </summary>
    /// <param name="sender">sender</param>
    /// <param name="e">event</param>
    private void Button_Clicked(object sender, EventArgs e)
    {
        this.searchBar.Unfocus();
        OGViewModel._singleTapGestureListenerOG = true;
        _addItemOrderGuidePopUpVM.AddItemSearchBarText = string.Empty;
        // The selection type is reset on every click, even for buttons other than "Add".
        _addItemOrderGuidePopUpType = typeof(OrderGuideReferenceGeneric);
        if (sender is Button button && button.AutomationId == "Add")
        {
            // A name list that is null or has fewer than two entries is replaced by a one-entry
            // list holding the stored "SpecialClassCharecter" preference, or an empty string when
            // none is stored.
            if (_addItemOrderGuidePopUpVM.NewOrderGuideNameVariabale is null || _addItemOrderGuidePopUpVM.NewOrderGuideNameVariabale.Count < 2)
            {
                MyHelpers.CheckSpecialCharacterName("OrderGuideButton");
                _addItemOrderGuidePopUpVM.NewOrderGuideNameVariabale = new ObservableCollection<string>
                    {
                        Preferences.Get("SpecialClassCharecter", string.Empty)
                    };
            }
            _addItemOrderGuidePopUpVM.SelectEditButtonPopup("Select");
        }
    }
    /// <summary>
    /// Cancle clicked event
    /// </summary>
    private void CloseClicked(object? sender, EventArgs e) => this.Close();


    /// <summary>
    /// Search Text empty or null then this arggr fire 
    /// </summary>
    private void CancelSearchMoreCommand_DataGrid(object? sender, EventArgs e)
    {
        try
        {
            // Removes the view model's search filter from the data source; any exception, such as
            // a null data source, is only written to debug output.
            _dataSource!.Remove(new Dictionary<CompositeFilterDescriptor, bool?>
            {
                { _addItemOrderGuidePopUpVM.FilterDescriptorSearch!, false }
            });
        }
        catch (Exception ex)
        {
            Debug.WriteLine(ex.ToString());
        }

    }

    private void MoreButtons_Clicked(object? sender, EventArgs e)
    {
        // TranslationY 0 puts the button panel at its resting place, and the view model flag
        // mirrors the backdrop state.
        Backdrop.IsVisible = true;
        ButtonsPopUp.TranslationY = 0d;
        _addItemOrderGuidePopUpVM.IsVisibleBackdrop = true;
    }

    private void TapGestureRecognizer_Tapped(object? sender, TappedEventArgs e)
    {
        // Undoes MoreButtons_Clicked by hiding the backdrop and moving the panel 30 units down.
        Backdrop.IsVisible = false;
        ButtonsPopUp.TranslationY = 30d;
        _addItemOrderGuidePopUpVM.IsVisibleBackdrop = false;
    }

    #endregion


}
