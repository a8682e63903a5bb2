/*
 * Builds the inventory page in code and binds its controls to view-model properties by name. The
 * device idiom decides which toolbar is visible: a horizontal one for desktop and tablet, or a
 * compact one for phones with a pop-up panel behind a tap-to-close backdrop.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using BelraTro.CustomControls;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro;

public partial class InventoryView : MasterContentPage
{
    private RadDataGrid itemDataGrid;
    private ScrollView ScreenScrollView;
    private ExtSearchBar searchBar;
    private Button sortAscendingBtn;
    private Button sortDescendingBtn;
    private Grid Phone_View;
    private ExtSearchBar searchBarPhone;
    private Button moreBtn;
    private Border Backdrop;
    private Border ButtonsPopUp;

    public InventoryView(InventoryViewModel vm)
    {
        // Bindings are created here and resolve once the view model is assigned as the binding
        // context on the next line.
        InitializeComponent();
        BindingContext = vm;
    }

    private void InitializeComponent()
    {
        var idiom = DeviceInfo.Idiom;
        bool isDesktop = idiom == DeviceIdiom.Desktop;
        bool isTablet = idiom == DeviceIdiom.Tablet;
        bool isPhone = idiom == DeviceIdiom.Phone;

        var imageButtonStyle = GetResource<Style>("ImgButtonStyle");

        Shell.SetNavBarIsVisible(this, false);
        SetValue(PageTitleProperty, "Inventory");

        var rootGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto)),
            Padding = new Thickness(4),
            RowSpacing = 6
        };
        CompressedLayout.SetIsHeadless(rootGrid, true);

        // Item grid area
        var dataGridContainer = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star))
        };
        Grid.SetRow(dataGridContainer, 0);
        dataGridContainer.SetAppThemeColor(VisualElement.BackgroundColorProperty, GetResource<Color>("White"), Color.FromArgb("#CAEFFF"));

        itemDataGrid = new RadDataGrid
        {
            LoadOnDemandBufferItemsCount = 2,
            SelectionStyle = new DataGridBorderStyle
            {
                BackgroundColor = GetResource<Color>("TelerikSelBackGroundColor"),
                BorderColor = GetResource<Color>("TelerikSelBorderColor"),
                BorderThickness = new Thickness(2)
            }
        };
        Grid.SetRow(itemDataGrid, 0);
        itemDataGrid.SetBinding(RadDataGrid.ItemsSourceProperty, "InventoryList");
        itemDataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleNoData", converter: GetResource<IValueConverter>("InvertedBoolConverter")));
        dataGridContainer.Children.Add(itemDataGrid);

        var noDataLabel = new Label
        {
            Text = "No data available, Please select other warehouse.",
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        noDataLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleNoData");
        dataGridContainer.Children.Add(noDataLabel);

        rootGrid.Children.Add(dataGridContainer);

        // Desktop and tablet toolbar
        ScreenScrollView = new ScrollView
        {
            Orientation = isDesktop ? ScrollOrientation.Horizontal : ScrollOrientation.Neither,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Default,
            IsVisible = isDesktop || isTablet
        };
        Grid.SetRow(ScreenScrollView, 1);

        var toolbarGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(3)), new RowDefinition(GridLength.Auto)),
            RowSpacing = 6,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            VerticalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(2, 0, 2, 10),
            Padding = new Thickness(0, 2),
            HeightRequest = 56,
            BackgroundColor = isDesktop ? Colors.Transparent : Colors.White
        };
        CompressedLayout.SetIsHeadless(toolbarGrid, true);

        var toolbarSeparator = new BoxView
        {
            HeightRequest = 1,
            Margin = new Thickness(0, 0, 0, 2)
        };
        Grid.SetRow(toolbarSeparator, 0);
        Grid.SetColumnSpan(toolbarSeparator, 4);
        toolbarGrid.Children.Add(toolbarSeparator);

        var warehousePicker = new Telerik.Maui.Controls.RadComboBox
        {
            DropDownHeight = 95,
            IsClearButtonVisible = false,
            Placeholder = "Warehouse",
            SearchTextPath = "Name",
            DisplayMemberPath = "Name",
            WidthRequest = isPhone ? 160 : 194,
            Margin = new Thickness(0, 0, 6, 0)
        };
        Grid.SetRow(warehousePicker, 1);
        Grid.SetColumn(warehousePicker, 0);
        warehousePicker.SetBinding(Telerik.Maui.Controls.RadComboBox.ItemsSourceProperty, "InventorySites");
        warehousePicker.SetBinding(VisualElement.IsVisibleProperty, "IsMultipleWareHouse");
        warehousePicker.SetBinding(Telerik.Maui.Controls.RadComboBox.SelectedItemProperty, new Binding("InventorySite", BindingMode.TwoWay));
        warehousePicker.SetValue(Telerik.Maui.Controls.RadBorder.BorderThicknessProperty, new Thickness(2));
        warehousePicker.SetValue(Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, new Thickness(0));
        toolbarGrid.Children.Add(warehousePicker);

        var filterPicker = new Telerik.Maui.Controls.RadComboBox
        {
            IsClearButtonVisible = false,
            DropDownHeight = 95,
            SearchTextPath = "FilterColumnName",
            DisplayMemberPath = "FilterColumnName",
            WidthRequest = 174,
            Margin = new Thickness(6, 0)
        };
        Grid.SetRow(filterPicker, 1);
        Grid.SetColumn(filterPicker, 1);
        filterPicker.SetBinding(Telerik.Maui.Controls.RadComboBox.ItemsSourceProperty, "GridFilterList");
        filterPicker.SetBinding(Telerik.Maui.Controls.RadComboBox.SelectedItemProperty, new Binding("GridFilter", BindingMode.TwoWay));
        filterPicker.SetValue(Telerik.Maui.Controls.RadBorder.BorderThicknessProperty, new Thickness(2));
        toolbarGrid.Children.Add(filterPicker);

        searchBar = new ExtSearchBar
        {
            WidthRequest = 160,
            Margin = new Thickness(6, 0),
            AutomationId = "SearchBarEntry"
        };
        Grid.SetRow(searchBar, 1);
        Grid.SetColumn(searchBar, 2);
        searchBar.SetBinding(ExtSearchBar.SearchTextProperty, "SearchBarText");
        searchBar.SetValue(ExtSearchBar.PlaceholderProperty, "Search Item");
        searchBar.SetBinding(ExtSearchBar.SearchCommandProperty, "SearchCommand");
        toolbarGrid.Children.Add(searchBar);

        sortAscendingBtn = new Button
        {
            Text = "\uDB81\uDCBC",
            Style = imageButtonStyle,
            AutomationId = "SortBtn",
            Margin = new Thickness(6, 0),
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        Grid.SetRow(sortAscendingBtn, 1);
        Grid.SetColumn(sortAscendingBtn, 3);
        sortAscendingBtn.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleSortup");
        sortAscendingBtn.SetBinding(Button.CommandProperty, "SmalltoLargeCommand");
        sortAscendingBtn.SetBinding(Button.CommandParameterProperty, new Binding(".", source: itemDataGrid));
        toolbarGrid.Children.Add(sortAscendingBtn);

        sortDescendingBtn = new Button
        {
            Text = "\uDB81\uDCBD",
            Style = imageButtonStyle,
            AutomationId = "SortDBtn",
            Margin = new Thickness(6, 0),
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        Grid.SetRow(sortDescendingBtn, 1);
        Grid.SetColumn(sortDescendingBtn, 3);
        sortDescendingBtn.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleSortdown");
        sortDescendingBtn.SetBinding(Button.CommandProperty, "LargetoSmallCommand");
        sortDescendingBtn.SetBinding(Button.CommandParameterProperty, new Binding(".", source: itemDataGrid));
        toolbarGrid.Children.Add(sortDescendingBtn);

        ScreenScrollView.Content = toolbarGrid;
        rootGrid.Children.Add(ScreenScrollView);

        // Phone toolbar
        Phone_View = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(3)), new RowDefinition(GridLength.Auto)),
            RowSpacing = 6,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)),
            VerticalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(2, 0, 2, 10),
            Padding = new Thickness(0, 2),
            HeightRequest = 56,
            IsVisible = isPhone,
            BackgroundColor = isDesktop ? Colors.Transparent : Colors.White
        };
        Grid.SetRow(Phone_View, 1);
        CompressedLayout.SetIsHeadless(Phone_View, true);

        var phoneSeparator = new BoxView
        {
            HeightRequest = 1,
            Margin = new Thickness(0, 0, 0, 2)
        };
        Grid.SetRow(phoneSeparator, 0);
        Grid.SetColumnSpan(phoneSeparator, 3);
        Phone_View.Children.Add(phoneSeparator);

        var phoneFilterPicker = new Telerik.Maui.Controls.RadComboBox
        {
            IsClearButtonVisible = false,
            DropDownHeight = 95,
            Placeholder = "Search Via",
            SearchTextPath = "FilterColumnName",
            DisplayMemberPath = "FilterColumnName",
            HorizontalOptions = LayoutOptions.FillAndExpand,
            Margin = new Thickness(0, 0, 6, 0)
        };
        Grid.SetRow(phoneFilterPicker, 1);
        Grid.SetColumn(phoneFilterPicker, 0);
        phoneFilterPicker.SetBinding(Telerik.Maui.Controls.RadComboBox.ItemsSourceProperty, "GridFilterList");
        phoneFilterPicker.SetBinding(Telerik.Maui.Controls.RadComboBox.SelectedItemProperty, new Binding("GridFilter", BindingMode.TwoWay));
        phoneFilterPicker.SetValue(Telerik.Maui.Controls.RadBorder.BorderThicknessProperty, new Thickness(2));
        Phone_View.Children.Add(phoneFilterPicker);

        searchBarPhone = new ExtSearchBar
        {
            WidthRequest = 160,
            Margin = new Thickness(6, 0),
            AutomationId = "SearchBarEntry",
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        Grid.SetRow(searchBarPhone, 1);
        Grid.SetColumn(searchBarPhone, 1);
        searchBarPhone.SetBinding(ExtSearchBar.SearchTextProperty, "SearchBarText");
        searchBarPhone.SetValue(ExtSearchBar.PlaceholderProperty, "Search Item");
        searchBarPhone.SetBinding(ExtSearchBar.SearchCommandProperty, "SearchCommand");
        Phone_View.Children.Add(searchBarPhone);

        moreBtn = new Button
        {
            Text = "\uDB80\uDDD8",
            AutomationId = "DotrsHorizontalBtn",
            WidthRequest = 30,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(6, 0, 0, 0),
            Style = imageButtonStyle
        };
        Grid.SetRow(moreBtn, 1);
        Grid.SetColumn(moreBtn, 2);
        moreBtn.Clicked += MoreButtons_Clicked;
        moreBtn.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleMoreBtn");
        Phone_View.Children.Add(moreBtn);

        rootGrid.Children.Add(Phone_View);

        // Pop-up panel for phones
        Backdrop = new Border
        {
            Style = GetResource<Style>("OutBorderStyle"),
            AutomationId = "OutBorder"
        };
        Grid.SetRow(Backdrop, 0);
        Grid.SetRowSpan(Backdrop, 3);
        Backdrop.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleBackdrop");
        var backdropTap = new TapGestureRecognizer();
        backdropTap.Tapped += TapGestureRecognizer_Tapped;
        Backdrop.GestureRecognizers.Add(backdropTap);

        ButtonsPopUp = new Border
        {
            AutomationId = "InBorder",
            Style = GetResource<Style>("InBorderStyle"),
            TranslationY = 30,
            MaximumHeightRequest = 320
        };
        var popUpPan = new PanGestureRecognizer();
        popUpPan.PanUpdated += PanGestureRecognizer_PanUpdated;
        ButtonsPopUp.GestureRecognizers.Add(popUpPan);

        var popUpGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto)),
            Margin = new Thickness(4),
            ColumnSpacing = 10
        };
        CompressedLayout.SetIsHeadless(popUpGrid, true);

        var popUpFlex = new FlexLayout
        {
            Wrap = Microsoft.Maui.Layouts.FlexWrap.Wrap,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
            Margin = new Thickness(6)
        };

        var sortButtonsGrid = new Grid();
        CompressedLayout.SetIsHeadless(sortButtonsGrid, true);

        var popUpSortAscendingBtn = new Button
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            Text = "\uDB81\uDCBC",
            Style = imageButtonStyle,
            AutomationId = "BtnSort",
            Margin = new Thickness(6, 0, 6, 0)
        };
        popUpSortAscendingBtn.SetBinding(Button.CommandProperty, "SmalltoLargeCommand");
        popUpSortAscendingBtn.SetBinding(Button.CommandParameterProperty, new Binding(".", source: itemDataGrid));
        var sortAscendingTrigger = new DataTrigger(typeof(Button))
        {
            Binding = new Binding(".", source: sortAscendingBtn),
            Value = "0"
        };
        sortAscendingTrigger.Setters.Add(new Setter
        {
            Property = VisualElement.IsVisibleProperty,
            Value = new Binding("IsVisibleSortup")
        });
        popUpSortAscendingBtn.Triggers.Add(sortAscendingTrigger);
        sortButtonsGrid.Children.Add(popUpSortAscendingBtn);

        var popUpSortDescendingBtn = new Button
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            Text = "\uDB81\uDCBD",
            Style = imageButtonStyle,
            AutomationId = "BtnSortD",
            Margin = new Thickness(6, 0, 6, 0)
        };
        popUpSortDescendingBtn.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleSortdown");
        popUpSortDescendingBtn.SetBinding(Button.CommandProperty, "LargetoSmallCommand");
        popUpSortDescendingBtn.SetBinding(Button.CommandParameterProperty, new Binding(".", source: itemDataGrid));
        sortButtonsGrid.Children.Add(popUpSortDescendingBtn);

        popUpFlex.Children.Add(sortButtonsGrid);

        var phoneWarehousePicker = new Telerik.Maui.Controls.RadComboBox
        {
            DropDownHeight = 95,
            Placeholder = "Warehouse",
            SearchTextPath = "Name",
            DisplayMemberPath = "Name",
            WidthRequest = 170,
            HeightRequest = 35,
            Margin = new Thickness(5, 4, 6, 4)
        };
        Grid.SetColumn(phoneWarehousePicker, 0);
        phoneWarehousePicker.SetBinding(Telerik.Maui.Controls.RadComboBox.ItemsSourceProperty, "InventorySites");
        phoneWarehousePicker.SetBinding(Telerik.Maui.Controls.RadComboBox.SelectedItemProperty, new Binding("InventorySite", BindingMode.TwoWay));
        phoneWarehousePicker.SetValue(Telerik.Maui.Controls.RadBorder.BorderThicknessProperty, new Thickness(2));
        phoneWarehousePicker.SetBinding(Telerik.Maui.Controls.RadComboBox.IsDropDownOpenProperty, new Binding("IsDropDownClosePhFilter", BindingMode.TwoWay));
        phoneWarehousePicker.SetBinding(VisualElement.IsVisibleProperty, "IsMultipleWareHouse");
        popUpFlex.Children.Add(phoneWarehousePicker);

        popUpGrid.Children.Add(popUpFlex);
        ButtonsPopUp.Content = popUpGrid;
        Backdrop.Content = ButtonsPopUp;
        rootGrid.Children.Add(Backdrop);

        Content = rootGrid;
    }

    private T GetResource<T>(string key)
    {
        // Page resources win over application resources. If the key is missing from both, default
        // is returned, which is null for styles, colors and converters.
        if (Resources.TryGetValue(key, out var value) || Application.Current?.Resources.TryGetValue(key, out value) == true)
        {
            return (T)value;
        }

        return default;
    }
}
