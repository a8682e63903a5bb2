/*
 * Builds the add-items popup in code. It has a title and close button, and a Telerik grid over
 * OrderGuideAddItems that shares its row with a no-data label and a search filter. Below are
 * separate toolbars for phones and for tablets or desktops, then a slide-up search panel on a
 * backdrop and a busy overlay. Every control binds by property name, so the binding context must
 * expose those properties and commands. Each factory method is called twice, once for each toolbar
 * or panel, and both copies bind to the same values.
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
using RadDataGrid = Telerik.Maui.Controls.Compatibility.DataGrid.RadDataGrid;

public partial class AddItemOrderGuidePopUp : Popup
{
    #region Layout

    private AddItemOrderGuidePopUp AddItemOrderGuidePopUpSize = null!;
    /// <summary>
    /// These controls are kept as fields so the rest of the class can reach them after the layout
    /// is built.
    /// </summary>
    private RadDataGrid addItemDataGrid = null!;
    private SearchFilter searchFilter = null!;
    /// <summary>
    /// Holds only the tablet toolbar's search bar; the slide-up panel's copy is not stored.
    /// </summary>
    private ExtSearchBar searchBar = null!;
    private Button moreBtn = null!;
    private Border Backdrop = null!;
    private Border ButtonsPopUp = null!;

    /// <summary>
    /// Builds the popup layout
    /// </summary>
    private void InitializeComponent()
    {
        AddItemOrderGuidePopUpSize = this;
        this.SetAppThemeColor(Popup.ColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("Black"));

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(new GridLength(3)),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 4,
            Padding = new Thickness(8)
        };

        // Header
        var titleLabel = new Label
        {
            Text = "Add Items",
            Style = GetResource<Style>("TitleLabelStyle")
        };
        rootGrid.Children.Add(titleLabel);

        var closeButton = new Button
        {
            Text = "\uDB80\uDD56",
            Style = GetResource<Style>("ImgButtonStyle"),
            HeightRequest = 35,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            FontSize = 30
        };
        closeButton.SetAppThemeColor(Button.TextColorProperty, GetResource<Color>("Primary"), GetResource<Color>("DarkPrimary"));
        closeButton.Clicked += CloseClicked;
        rootGrid.Children.Add(closeButton);

        var headerSeparator = new BoxView { HeightRequest = 1 };
        Grid.SetRow(headerSeparator, 1);
        rootGrid.Children.Add(headerSeparator);

        // Items grid
        var dataGridContainer = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star) },
            Style = GetResource<Style>("BackgroundGridStyle")
        };
        Grid.SetRow(dataGridContainer, 2);

        addItemDataGrid = new RadDataGrid
        {
            Margin = DeviceInfo.Platform == DevicePlatform.iOS ? new Thickness(40, 0, 0, 0) : new Thickness(0)
        };
        addItemDataGrid.SetBinding(RadDataGrid.ItemsSourceProperty, new Binding("OrderGuideAddItems"));
        addItemDataGrid.SetBinding(VisualElement.IsVisibleProperty,
            new Binding("IsVisibleNoDataOnAddItemPopup", converter: GetResource<IValueConverter>("InvertedBoolConverter")));
        addItemDataGrid.SetValue(RadDataGrid.LoadOnDemandBufferItemsCountProperty, 0);
        addItemDataGrid.SetValue(RadDataGrid.FrozenColumnsSplitterStyleProperty, new DataGridFrozenColumnsSplitterStyle { Width = 0 });
        addItemDataGrid.SetValue(RadDataGrid.SelectionStyleProperty, new DataGridBorderStyle
        {
            BackgroundColor = GetResource<Color>("TelerikSelBackGroundColor"),
            BorderColor = GetResource<Color>("TelerikSelBorderColor"),
            BorderThickness = new Thickness(2)
        });
        dataGridContainer.Children.Add(addItemDataGrid);
        rootGrid.Children.Add(dataGridContainer);

        var noDataLabel = new Label
        {
            HorizontalOptions = LayoutOptions.CenterAndExpand,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            Text = "No items available."
        };
        Grid.SetRow(noDataLabel, 2);
        noDataLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleNoDataOnAddItemPopup"));
        rootGrid.Children.Add(noDataLabel);

        searchFilter = new SearchFilter
        {
            HorizontalOptions = LayoutOptions.StartAndExpand,
            VerticalOptions = LayoutOptions.EndAndExpand,
            AutomationId = "SearchFilter"
        };
        Grid.SetRow(searchFilter, 2);
        searchFilter.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleSearchFilter"));
        searchFilter.SetBinding(SearchFilter.SearchCommandProperty, new Binding("SearchMoreCommand"));
        searchFilter.SetBinding(SearchFilter.CancelCommandProperty, new Binding("CancelSearchMoreCommand"));
        rootGrid.Children.Add(searchFilter);

        // Toolbar for tablet and desktop
        var toolbarGrid = new Grid
        {
            RowSpacing = 6,
            RowDefinitions =
            {
                new RowDefinition(new GridLength(3)),
                new RowDefinition(GridLength.Auto)
            },
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 5,
            IsVisible = DeviceInfo.Idiom != DeviceIdiom.Phone
        };
        Grid.SetRow(toolbarGrid, 3);

        var toolbarSeparator = new BoxView { HeightRequest = 1 };
        Grid.SetRow(toolbarSeparator, 0);
        Grid.SetColumnSpan(toolbarSeparator, 4);
        toolbarGrid.Children.Add(toolbarSeparator);

        var filterComboBox = CreateGridFilterComboBox();
        filterComboBox.IsEditable = false;
        filterComboBox.SetBinding(RadComboBox.IsDropDownOpenProperty, new Binding("IsDropDownClose", BindingMode.TwoWay));
        filterComboBox.DropDownVerticalOffset = DeviceInfo.Platform == DevicePlatform.iOS
            ? -32
            : DeviceInfo.Platform == DevicePlatform.Android ? -30 : 0;
        toolbarGrid.Children.Add(filterComboBox);

        searchBar = CreateItemSearchBar();
        Grid.SetRow(searchBar, 1);
        Grid.SetColumn(searchBar, 1);
        toolbarGrid.Children.Add(searchBar);

        var openFilterButton = CreateOpenFilterButton();
        Grid.SetRow(openFilterButton, 1);
        Grid.SetColumn(openFilterButton, 2);
        openFilterButton.IsVisible = DeviceInfo.Idiom == DeviceIdiom.Desktop || DeviceInfo.Idiom == DeviceIdiom.Tablet;
        var emptySearchTrigger = new DataTrigger(typeof(Button))
        {
            Binding = new Binding("SearchText.Length", source: searchBar),
            Value = "0"
        };
        emptySearchTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
        openFilterButton.Triggers.Add(emptySearchTrigger);
        toolbarGrid.Children.Add(openFilterButton);

        var addButton = CreateAddButton(new Thickness(0, 0, 0, 6));
        Grid.SetRow(addButton, 1);
        Grid.SetColumn(addButton, 3);
        toolbarGrid.Children.Add(addButton);

        rootGrid.Children.Add(toolbarGrid);

        // Toolbar for phone
        var phoneToolbarGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(new GridLength(3)),
                new RowDefinition(GridLength.Auto)
            },
            RowSpacing = 6,
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto)
            },
            ColumnSpacing = 5,
            IsVisible = DeviceInfo.Idiom == DeviceIdiom.Phone
        };
        Grid.SetRow(phoneToolbarGrid, 3);

        var phoneToolbarSeparator = new BoxView { HeightRequest = 1 };
        Grid.SetRow(phoneToolbarSeparator, 0);
        Grid.SetColumnSpan(phoneToolbarSeparator, 3);
        phoneToolbarGrid.Children.Add(phoneToolbarSeparator);

        var phoneFilterComboBox = CreateGridFilterComboBox();
        phoneFilterComboBox.DropDownVerticalOffset = DeviceInfo.Platform == DevicePlatform.iOS ? -32 : 0;
        phoneToolbarGrid.Children.Add(phoneFilterComboBox);

        var phoneAddButton = CreateAddButton(new Thickness(6, 0));
        Grid.SetRow(phoneAddButton, 1);
        Grid.SetColumn(phoneAddButton, 1);
        phoneToolbarGrid.Children.Add(phoneAddButton);

        moreBtn = new Button
        {
            Text = "\uDB80\uDDD8",
            AutomationId = "MoreBtn",
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(6, 0, 0, 0),
            Style = GetResource<Style>("ImgButtonStyle")
        };
        Grid.SetRow(moreBtn, 1);
        Grid.SetColumn(moreBtn, 2);
        moreBtn.Clicked += MoreButtons_Clicked;
        phoneToolbarGrid.Children.Add(moreBtn);

        rootGrid.Children.Add(phoneToolbarGrid);

        // Slide-up panel with search and filter
        Backdrop = new Border
        {
            AutomationId = "OuterBorder",
            Style = GetResource<Style>("OutBorderStyle")
        };
        Grid.SetRow(Backdrop, 2);
        Grid.SetRowSpan(Backdrop, 3);
        Backdrop.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleBackdrop"));
        var backdropTapGesture = new TapGestureRecognizer();
        backdropTapGesture.Tapped += TapGestureRecognizer_Tapped;
        Backdrop.GestureRecognizers.Add(backdropTapGesture);

        ButtonsPopUp = new Border
        {
            AutomationId = "OutBorder",
            TranslationY = 30,
            Style = GetResource<Style>("InBorderStyle")
        };

        var panelGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(50))
            },
            Margin = new Thickness(4),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };

        var panelSearchBar = CreateItemSearchBar();
        Grid.SetColumn(panelSearchBar, 0);
        panelGrid.Children.Add(panelSearchBar);

        var panelFilterButton = CreateOpenFilterButton();
        Grid.SetColumn(panelFilterButton, 1);
        panelGrid.Children.Add(panelFilterButton);

        ButtonsPopUp.Content = panelGrid;
        Backdrop.Content = ButtonsPopUp;
        rootGrid.Children.Add(Backdrop);

        // Busy overlay
        var busyOverlay = new Grid
        {
            VerticalOptions = LayoutOptions.FillAndExpand,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            IsEnabled = false,
            BackgroundColor = GetResource<Color>("ActivityIndicatorBackGroundColor"),
            Opacity = 0.5
        };
        busyOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAddItemPopupActivityInProgress"));
        Grid.SetRowSpan(busyOverlay, 5);
        Grid.SetColumnSpan(busyOverlay, 3);
        CompressedLayout.SetIsHeadless(busyOverlay, true);

        var busyStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        var busyIndicator = new ActivityIndicator
        {
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Center
        };
        busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsAddItemPopupActivityInProgress"));
        busyStack.Children.Add(busyIndicator);
        busyOverlay.Children.Add(busyStack);
        rootGrid.Children.Add(busyOverlay);

        Content = rootGrid;
    }

    /// <summary>
    /// Combo box to choose the grid filter column
    /// </summary>
    private static RadComboBox CreateGridFilterComboBox()
    {
        // Both toolbars call this, so each gets its own combo box, and both are bound two-way to
        // the same GridFilter.
        var comboBox = new RadComboBox
        {
            DropDownHeight = 108,
            SearchTextPath = "FilterColumnName",
            DisplayMemberPath = "FilterColumnName",
            HorizontalOptions = LayoutOptions.StartAndExpand,
            WidthRequest = DeviceInfo.Idiom == DeviceIdiom.Phone ? 170 : 180
        };
        // Row 1, column 0 suits both toolbar grids, so callers leave the position as set here.
        Grid.SetRow(comboBox, 1);
        Grid.SetColumn(comboBox, 0);
        comboBox.SetBinding(RadComboBox.ItemsSourceProperty, new Binding("GridFilterList"));
        comboBox.SetBinding(RadComboBox.SelectedItemProperty, new Binding("GridFilter", BindingMode.TwoWay));
        comboBox.SetAppThemeColor(RadComboBox.DropDownBackgroundColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("DarkBackground"));
        return comboBox;
    }

    /// <summary>
    /// Search bar for the items
    /// </summary>
    private static ExtSearchBar CreateItemSearchBar()
    {
        // Used in the tablet toolbar and in the slide-up panel; both copies share
        // AddItemSearchBarText and AddItemSearchCommand.
        var itemSearchBar = new ExtSearchBar
        {
            Margin = new Thickness(0, 0, 6, 0),
            AutomationId = "SearchBar",
            WidthRequest = 200,
            HorizontalOptions = LayoutOptions.Start
        };
        itemSearchBar.SetValue(ExtSearchBar.PlaceholderProperty, "Search Item");
        itemSearchBar.SetBinding(ExtSearchBar.SearchTextProperty, new Binding("AddItemSearchBarText"));
        itemSearchBar.SetBinding(ExtSearchBar.SearchCommandProperty, new Binding("AddItemSearchCommand"));
        return itemSearchBar;
    }

    /// <summary>
    /// Button that opens the filter
    /// </summary>
    private static Button CreateOpenFilterButton()
    {
        var filterButton = new Button
        {
            Text = "\uE900",
            FontFamily = "IconFont",
            Style = GetResource<Style>("ImgButtonStyle"),
            AutomationId = "OpenFilterBtn",
            HorizontalOptions = LayoutOptions.StartAndExpand
        };
        // The tablet copy is also hidden by a trigger that compares the search bar's text length
        // with "0".
        filterButton.SetBinding(Button.CommandProperty, new Binding("OpenFilterCommand"));
        return filterButton;
    }

    /// <summary>
    /// Button that adds the selected items
    /// </summary>
    private Button CreateAddButton(Thickness margin)
    {
        var addButton = new Button
        {
            AutomationId = "Add",
            Text = "Add",
            Margin = margin,
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.EndAndExpand
        };
        // Phone and tablet Add buttons share Button_Clicked, so both take the same save path.
        addButton.Clicked += Button_Clicked;
        return addButton;
    }

    /// <summary>
    /// Looks up an application resource by key
    /// </summary>
    private static T GetResource<T>(string key)
    {
        // Returns the default (null for Color, Style and converters) when no application is
        // running, the key is absent or the value has another type, so a bad key throws nothing
        // here.
        if (Application.Current is not null
            && Application.Current.Resources.TryGetValue(key, out var value)
            && value is T resource)
        {
            return resource;
        }
        return default!;
    }

    #endregion
}
