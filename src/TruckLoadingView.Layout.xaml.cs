/*
 * Builds the truck loading page entirely in code. Its controls get no text, handlers or styling
 * here, only bindings to properties and commands of the view model passed in, so all state and
 * actions live there. The constructor builds three panels: a scrolling main column, a drawer shown
 * while the loader lock is on, and a backdrop panel with update and date controls. It then stacks
 * all three in one grid cell. Small factory methods create the driver picker, release button and
 * date pickers, and are called again wherever a panel needs the same control.
 */
using BelraTro.CustomControls;

namespace BelraTro;

public partial class TruckLoadingView : MasterContentPage
{
	public TruckLoadingView(TruckLoadingViewModel? viewModel)
    {
        #region [ Assigning View Model to the Binding COntext ]
        // If viewModel is null the binding context is null, so every path below resolves to
        // nothing and each control keeps its default value. Children inherit this context, so each
        // SetBinding only names a property path on the view model.
        BindingContext = viewModel;
        #endregion

        var pageLayout = new VerticalStackLayout();

        #region [ activity indicator ]
        var activityIndicator = new ActivityIndicator();
        // nameof keeps the path in step with a rename of the view-model property, but the binding
        // itself is still resolved by name at runtime.
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(TruckLoadingViewModel.IsActivityInProgres));
        pageLayout.Children.Add(activityIndicator);
        #endregion

        #region [Truck Loading Listview ]
        var truckLoadingListView = new CollectionView();
        truckLoadingListView.SetBinding(ItemsView.ItemsSourceProperty, nameof(TruckLoadingViewModel.TruckLoadingList));
        pageLayout.Children.Add(truckLoadingListView);
        #endregion

        #region [ No data needs to be visible] 
        // The image and the label below share the IsVisibleNoData flag, so they show and hide
        // together.
        var noDataImage = new Image();
        noDataImage.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.IsVisibleNoData));
        pageLayout.Children.Add(noDataImage);

        var noDataLabel = new Label();
        noDataLabel.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.IsVisibleNoData));
        pageLayout.Children.Add(noDataLabel);
        #endregion

        #region [ Checks for loader activity ]
        var loaderLockView = new ContentView();
        loaderLockView.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.IsLoaderLockEnable));
        pageLayout.Children.Add(loaderLockView);
        #endregion

        #region [Find Driver Banner ]
        pageLayout.Children.Add(CreateDriverPicker());
        #endregion

        #region [ Start Loading, Update Truck Loading Button ]
        var updateButton = new Button();
        updateButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.UpdateCommand));
        pageLayout.Children.Add(updateButton);

        pageLayout.Children.Add(CreateFromDatePicker());
        pageLayout.Children.Add(CreateFromDatePicker());
        pageLayout.Children.Add(CreateToDatePicker());
        pageLayout.Children.Add(CreateToDatePicker());

        var startLoadingButton = new Button();
        startLoadingButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.StartLoadingCommand));
        pageLayout.Children.Add(startLoadingButton);
        #endregion

        #region [  Realease Driver Button ]
        pageLayout.Children.Add(CreateReleaseDriverButton());
        #endregion

        #region [ Refresh Button ]
        var refreshButton = new Button();
        // The same RefreshLoaderData flag shows this button here and runs the refresh spinner in
        // the drawer.
        refreshButton.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.RefreshLoaderData));
        refreshButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.RefreshCommand));
        pageLayout.Children.Add(refreshButton);

        var dataSyncButton = new Button();
        dataSyncButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.DataSyncCommand));
        pageLayout.Children.Add(dataSyncButton);
        #endregion

        #region [FindDriverBottomDrawer]
        // Visible only while IsLoaderLockEnable is true, the same flag that drives loaderLockView
        // and both release-driver buttons.
        var bottomDrawer = new VerticalStackLayout();
        bottomDrawer.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.IsLoaderLockEnable));
        // A fresh picker is needed because a view can have only one parent. Both pickers bind to
        // the same DriverMaps list and DriverMap selection, so a choice in either reaches the
        // other through the view model.
        bottomDrawer.Children.Add(CreateDriverPicker());

        var drawerStartLoadingButton = new Button();
        drawerStartLoadingButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.StartLoadingCommand));
        bottomDrawer.Children.Add(drawerStartLoadingButton);

        bottomDrawer.Children.Add(CreateReleaseDriverButton());

        var drawerRefreshIndicator = new ActivityIndicator();
        drawerRefreshIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(TruckLoadingViewModel.RefreshLoaderData));
        bottomDrawer.Children.Add(drawerRefreshIndicator);
        #endregion

        #region [isVisibilty of MasterPopUpNoDatalbl]
        var backdropLayout = new VerticalStackLayout();
        // Carries its own update button bound to the same UpdateCommand as the one in the main
        // column.
        backdropLayout.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.IsVisibleBackdrop));

        var popupUpdateButton = new Button();
        popupUpdateButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.UpdateCommand));
        backdropLayout.Children.Add(popupUpdateButton);

        backdropLayout.Children.Add(CreateFromDatePicker());
        backdropLayout.Children.Add(CreateFromDatePicker());
        backdropLayout.Children.Add(CreateToDatePicker());
        backdropLayout.Children.Add(CreateToDatePicker());
        #endregion

        // Children added without a row or column all land in the grid's single cell and draw in
        // add order. When visible, the drawer and then the backdrop lie over the scrolling
        // content.
        var rootGrid = new Grid();
        rootGrid.Children.Add(new ScrollView { Content = pageLayout });
        rootGrid.Children.Add(bottomDrawer);
        rootGrid.Children.Add(backdropLayout);
        Content = rootGrid;
    }

    private static Picker CreateDriverPicker()
    {
        var driverPicker = new Picker();
        driverPicker.SetBinding(Picker.ItemsSourceProperty, nameof(TruckLoadingViewModel.DriverMaps));
        // SelectedItem binds two-way by default, so picking a driver writes the choice back to
        // DriverMap.
        driverPicker.SetBinding(Picker.SelectedItemProperty, nameof(TruckLoadingViewModel.DriverMap));
        return driverPicker;
    }

    private static Button CreateReleaseDriverButton()
    {
        var releaseDriverButton = new Button();
        releaseDriverButton.SetBinding(IsVisibleProperty, nameof(TruckLoadingViewModel.IsLoaderLockEnable));
        releaseDriverButton.SetBinding(Button.CommandProperty, nameof(TruckLoadingViewModel.RealeaseDriverCommand));
        return releaseDriverButton;
    }

    private static DatePicker CreateFromDatePicker()
    {
        var fromDatePicker = new DatePicker();
        // Date binds two-way by default, so a picked date is written back to FromDate. MinimumDate
        // only sets a lower bound.
        fromDatePicker.SetBinding(DatePicker.DateProperty, nameof(TruckLoadingViewModel.FromDate));
        fromDatePicker.SetBinding(DatePicker.MinimumDateProperty, nameof(TruckLoadingViewModel.MinimumDate));
        return fromDatePicker;
    }

    private static DatePicker CreateToDatePicker()
    {
        var toDatePicker = new DatePicker();
        // Unlike the from-date picker, this one is bounded on both sides, by MinimumDate and
        // MaximumDate.
        toDatePicker.SetBinding(DatePicker.DateProperty, nameof(TruckLoadingViewModel.ToDate));
        toDatePicker.SetBinding(DatePicker.MinimumDateProperty, nameof(TruckLoadingViewModel.MinimumDate));
        toDatePicker.SetBinding(DatePicker.MaximumDateProperty, nameof(TruckLoadingViewModel.MaximumDate));
        return toDatePicker;
    }
}
