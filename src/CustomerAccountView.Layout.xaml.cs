/*
 * Builds the customer account page in code: a customer grid, desktop and phone filter panels, an
 * applied-filter strip and a bottom action bar picked by device idiom. Every control binds by path
 * to the view model, and the tablet and phone bar adds a more button beside a backdrop popup that
 * repeats the actions.
 */
namespace BelraTro;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Storage;
using BelraTro.CustomControls;
using BelraTro.Models;
using BelraTro.ViewModels;
using DataGrid = Telerik.Maui.Controls.Compatibility.DataGrid;

public partial class CustomerAccountView : MasterContentPage
{
    private readonly CustomerAccountViewModel viewModel;

    private AdvanceFilter advanceFitler;
    private DataGrid.RadDataGrid itemDataGrid;
    private AdvanceFilter advanceFilterMobile;
    private AfterApplyAdvanceFilter appliedFilterView;
    private ExtSearchBar searchEntryDesktop;
    private Grid TabPh_View;
    private ExtSearchBar searchEntryPhone;
    private Button moreBtn;
    private Border Backdrop;
    private Border ButtonsPopUp;

    public CustomerAccountView(CustomerAccountViewModel customerAccountViewModel)
    {
        InitializeComponent();
        this.viewModel = customerAccountViewModel;
        // Bindings made during InitializeComponent have no source yet; they resolve once this view
        // model becomes the binding context.
        this.BindingContext = viewModel;
    }

    private void InitializeComponent()
    {
        var resources = Application.Current.Resources;
        var primary = (Color)resources["Primary"];

        void AddAt(Layout layout, View view, int row, int column)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            layout.Children.Add(view);
        }

        Button FilterButton(string text, string commandPath, string visiblePath, string glyph)
        {
            var button = new Button
            {
                Text = text,
                TextColor = primary,
                FontFamily = "QuestrialRegular",
                FontAutoScalingEnabled = true,
                BackgroundColor = Colors.Transparent,
                BorderColor = Colors.White,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ImageSource = new FontImageSource
                {
                    FontFamily = "materialdesignicons-webfont.ttf",
                    Color = primary,
                    Glyph = glyph,
                    Size = 25,
                },
            };
            button.SetBinding(Button.CommandProperty, commandPath);
            button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            return button;
        }

        Button CommandButton(string text, string automationId, string commandPath, string visiblePath = null)
        {
            var button = new Button { Text = text, AutomationId = automationId };
            button.SetBinding(Button.CommandProperty, commandPath);
            if (visiblePath != null)
            {
                button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            }
            return button;
        }

        Shell.SetNavBarIsVisible(this, false);
        SetValue(MasterContentPage.PageTitleProperty, "Customer Account");
        this.SetBinding(MasterContentPage.IsActivityInProgresProperty, new Binding("IsActivityInProgres", BindingMode.TwoWay));

        var mainGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Star), new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
        };
        CompressedLayout.SetIsHeadless(mainGrid, true);

        var contentGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) },
            Style = (Style)resources["BackgroundGridStyle"],
        };

        var filterPanel = new Grid { Margin = new Thickness(0, 0, 10, 0) };
        Grid.SetRowSpan(filterPanel, 2);
        filterPanel.SetBinding(VisualElement.IsVisibleProperty, "IsAdvanceFilter");

        advanceFitler = new AdvanceFilter { WidthRequest = 350 };
        advanceFitler.SetBinding(AdvanceFilter.AdvanceCustomFieldListProperty, "AdvanceCustomFieldList");
        advanceFitler.SetBinding(AdvanceFilter.ApplyFilterCommandProperty, "AdvanceFilterAfterApplyCommand");
        advanceFitler.SetBinding(AdvanceFilter.CancelCommandProperty, "CloseFilterCommand");
        advanceFitler.SetBinding(AdvanceFilter.DeleteChipSelectionlCommandProperty, "CloseFilterCommand");
        filterPanel.Children.Add(advanceFitler);
        AddAt(contentGrid, filterPanel, 0, 0);

        var listPanel = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star) },
        };

        var tabGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star) },
            RowDefinitions = { new RowDefinition(new GridLength(40)), new RowDefinition(new GridLength(5)) },
            RowSpacing = 0,
            ColumnSpacing = 2,
        };
        tabGrid.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleAddCustomer");

        AddAt(tabGrid, new Button
        {
            Text = "Account",
            Style = (Style)resources["TabButtonStyle"],
        }, 0, 0);

        AddAt(tabGrid, new BoxView
        {
            Color = primary,
            HeightRequest = 2,
            Margin = new Thickness(0, 0, 0, 2),
        }, 1, 0);

        var draftButton = new Button
        {
            Text = "Draft",
            Style = (Style)resources["TabButtonStyle"],
        };
        draftButton.SetBinding(Button.CommandProperty, "SaveAsDraftCommand");
        AddAt(tabGrid, draftButton, 0, 1);

        AddAt(tabGrid, new BoxView
        {
            HeightRequest = 2,
            Margin = new Thickness(0, 0, 0, 2),
        }, 1, 1);

        AddAt(listPanel, tabGrid, 0, 0);

        itemDataGrid = new DataGrid.RadDataGrid();
        itemDataGrid.SetBinding(DataGrid.RadDataGrid.ItemsSourceProperty, "CustomerList");
        itemDataGrid.SetValue(DataGrid.RadDataGrid.LoadOnDemandBufferItemsCountProperty, 2);
        itemDataGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleNoData", converter: (IValueConverter)resources["InvertedBoolConverter"]));
        itemDataGrid.SetValue(DataGrid.RadDataGrid.SelectionStyleProperty, new DataGrid.DataGridBorderStyle
        {
            BackgroundColor = (Color)resources["RowSelect"],
            BorderColor = (Color)resources["LightBgFrame"],
            BorderThickness = new Thickness(2),
        });
        AddAt(listPanel, itemDataGrid, 1, 1);

        AddAt(contentGrid, listPanel, 0, 1);
        AddAt(mainGrid, contentGrid, 0, 0);

        var mobileFilterPanel = new Grid();
        mobileFilterPanel.SetBinding(VisualElement.IsVisibleProperty, "IsAdvanceFilterPhoneView");

        advanceFilterMobile = new AdvanceFilter();
        advanceFilterMobile.SetBinding(AdvanceFilter.AdvanceCustomFieldListProperty, "AdvanceCustomFieldList");
        advanceFilterMobile.SetBinding(AdvanceFilter.SelectedItemsProperty, "SelectedFilters");
        advanceFilterMobile.SetBinding(AdvanceFilter.ApplyFilterCommandProperty, "AdvanceFilterAfterApplyCommand");
        advanceFilterMobile.SetBinding(AdvanceFilter.CancelCommandProperty, "CloseFilterCommand");
        advanceFilterMobile.SetBinding(AdvanceFilter.DeleteChipSelectionlCommandProperty, "CloseFilterCommand");
        advanceFilterMobile.SetBinding(AdvanceFilter.CloseFilterOffBtnCommandProperty, "AdvanceFilterOffCommand");
        mobileFilterPanel.Children.Add(advanceFilterMobile);
        AddAt(mainGrid, mobileFilterPanel, 0, 0);

        var noData = new Label()
        {
            Text = "No data available.",
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand,
        };
        noData.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleNoData");
        AddAt(mainGrid, noData, 0, 0);

        appliedFilterView = new AfterApplyAdvanceFilter();
        appliedFilterView.SetBinding(VisualElement.IsVisibleProperty, "IsAdvanceFilterAfterApply");
        appliedFilterView.SetBinding(AfterApplyAdvanceFilter.ClearAllCommandProperty, "ClearAllCommand");
        appliedFilterView.SetBinding(AfterApplyAdvanceFilter.AdvanceFilterApplyListProperty, "AfterApplyFilters");
        AddAt(mainGrid, appliedFilterView, 1, 0);

        var desktopScroll = new ScrollView
        {
            Orientation = ScrollOrientation.Horizontal,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Always,
            IsVisible = DeviceInfo.Idiom == DeviceIdiom.Desktop,
        };

        var desktopBar = new Grid
        {
            RowDefinitions = { new RowDefinition(new GridLength(3)), new RowDefinition(GridLength.Auto) },
            RowSpacing = 6,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(200)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
            },
            VerticalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(2, 0, 2, 10),
            Padding = new Thickness(0, 2),
            HeightRequest = 48,
        };
        CompressedLayout.SetIsHeadless(desktopBar, true);

        var desktopLine = new BoxView
        {
            HeightRequest = 1,
            Margin = new Thickness(0, 0, 0, 2),
        };
        Grid.SetColumnSpan(desktopLine, 7);
        AddAt(desktopBar, desktopLine, 0, 0);

        searchEntryDesktop = new ExtSearchBar { AutomationId = "SearchBar" };
        searchEntryDesktop.SetBinding(ExtSearchBar.SearchTextProperty, "SearchBarText");
        searchEntryDesktop.SetBinding(ExtSearchBar.SearchCommandProperty, "SearchCommand");
        searchEntryDesktop.SetValue(ExtSearchBar.PlaceholderProperty, "Search Customer");
        AddAt(desktopBar, searchEntryDesktop, 1, 0);

        AddAt(desktopBar, FilterButton("Advance Filter", "AdvanceFilterCommand", "IsAllowAdvanceFilter", "\uDB80\uDE32"), 1, 1);
        AddAt(desktopBar, FilterButton("Close Filter", "AdvanceFilterOffCommand", "IsAdvanceFilterOffBtn", "\uDB85\uDCEF"), 1, 1);

        var newOrderButton = CommandButton("New Order", "NewOrderBtn", "NewOrderCommand", "IsCustomerSelected");
        newOrderButton.HorizontalOptions = LayoutOptions.EndAndExpand;
        AddAt(desktopBar, newOrderButton, 1, 2);

        AddAt(desktopBar, CommandButton("Customer Sync", "CustomerSyncBtn", "CustomerSyncCommand"), 1, 3);
        AddAt(desktopBar, CommandButton("Price History", "PriceHistoryBtn", "PriceHistoryCommand", "IsPriecHistoryEnabled"), 1, 4);
        AddAt(desktopBar, CommandButton("Update", "UpdateBtn", "UpdateViewCommand"), 1, 5);
        AddAt(desktopBar, CommandButton("Add New Customer", "newCustomerBtn", "NewCustomerCommand", "IsVisibleAddCustomer"), 1, 6);

        desktopScroll.Content = desktopBar;
        AddAt(mainGrid, desktopScroll, 2, 0);

        TabPh_View = new Grid()
        {
            RowDefinitions = { new RowDefinition(new GridLength(3)), new RowDefinition(GridLength.Auto) },
            RowSpacing = 6,
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(200)),
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
            },
            VerticalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(2, 0, 2, 10),
            Padding = new Thickness(0, 2),
            HeightRequest = 56,
            IsVisible = DeviceInfo.Idiom == DeviceIdiom.Tablet || DeviceInfo.Idiom == DeviceIdiom.Phone,
        };
        TabPh_View.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Color.FromArgb("#CAEFFF"));
        CompressedLayout.SetIsHeadless(TabPh_View, true);

        var tabletLine = new BoxView
        {
            HeightRequest = 1,
            Margin = new Thickness(0, 0, 0, 2),
        };
        Grid.SetColumnSpan(tabletLine, 8);
        AddAt(TabPh_View, tabletLine, 0, 0);

        searchEntryPhone = new ExtSearchBar
        {
            AutomationId = "SearchBar",
            Margin = new Thickness(0, 0, 6, 0),
        };
        searchEntryPhone.SetBinding(ExtSearchBar.SearchTextProperty, "SearchBarText");
        searchEntryPhone.SetBinding(ExtSearchBar.SearchCommandProperty, "SearchCommand");
        searchEntryPhone.SetValue(ExtSearchBar.PlaceholderProperty, "Search Customer");
        AddAt(TabPh_View, searchEntryPhone, 1, 0);

        var tabletActions = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.EndAndExpand,
        };

        var tabletFilterGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto) },
            IsVisible = DeviceInfo.Idiom == DeviceIdiom.Tablet,
        };
        AddAt(tabletFilterGrid, FilterButton("Adavnce Filter", "AdvanceFilterCommand", "IsAllowAdvanceFilter", "\uDB80\uDE32"), 0, 0);
        AddAt(tabletFilterGrid, FilterButton("Close Filter", "AdvanceFilterOffCommand", "IsAdvanceFilterOffBtn", "\uDB85\uDCEF"), 0, 0);
        tabletActions.Children.Add(tabletFilterGrid);

        var moreNewOrderButton = CommandButton("New Order", "MoreNewOrderBtn", "NewOrderCommand", "IsCustomerSelected");
        moreNewOrderButton.HorizontalOptions = LayoutOptions.EndAndExpand;
        tabletActions.Children.Add(moreNewOrderButton);

        AddAt(TabPh_View, tabletActions, 1, 1);

        var tabletButtons = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Auto),
            },
            IsVisible = DeviceInfo.Idiom == DeviceIdiom.Tablet,
        };
        AddAt(tabletButtons, CommandButton("Customer Sync", "CustomerSyncBtnTb", "CustomerSyncCommand"), 0, 0);
        AddAt(tabletButtons, CommandButton("Price History", "WpriceHistoryBtn", "PriceHistoryCommand", "IsPriecHistoryEnabled"), 0, 1);
        AddAt(tabletButtons, CommandButton("Update", "WUpdateBtn", "UpdateViewCommand"), 0, 2);
        AddAt(tabletButtons, CommandButton("Add New Customer", "WnewCustomerBtn", "NewCustomerCommand", "IsVisibleAddCustomer"), 0, 3);
        AddAt(TabPh_View, tabletButtons, 1, 2);

        moreBtn = new Button()
        {
            Text = "\uDB80\uDDD8",
            Style = (Style)resources["ImgButtonStyle"],
            AutomationId = "MoreBtn",
            Margin = new Thickness(6, 0, 0, 0),
        };
        moreBtn.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleMoreBtn");
        moreBtn.Clicked += MoreButtons_Clicked;
        AddAt(TabPh_View, moreBtn, 1, 3);

        AddAt(mainGrid, TabPh_View, 2, 0);

        Backdrop = new Border
        {
            Style = (Style)resources["OutBorderStyle"],
            AutomationId = "OutBorder",
        };
        Backdrop.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleBackdrop");
        Grid.SetRowSpan(Backdrop, 3);

        var backdropTap = new TapGestureRecognizer { AutomationId = "FramTapped" };
        backdropTap.Tapped += TapGestureRecognizer_Tapped;
        Backdrop.GestureRecognizers.Add(backdropTap);

        ButtonsPopUp = new Border
        {
            AutomationId = "OutBorder",
            Style = (Style)resources["InBorderStyle"],
            TranslationY = 30,
        };

        var popupGrid = new Grid
        {
            RowDefinitions = { new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto) },
        };

        var popupFilterGrid = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Auto) },
            HorizontalOptions = LayoutOptions.EndAndExpand,
        };
        AddAt(popupFilterGrid, FilterButton("Advance Filter", "AdvanceFilterCommand", "IsAllowAdvanceFilter", "\uDB80\uDE32"), 0, 0);
        AddAt(popupFilterGrid, FilterButton("Close Filter", "AdvanceFilterOffCommand", "IsAdvanceFilterOffBtn", "\uDB85\uDCEF"), 0, 0);
        AddAt(popupGrid, popupFilterGrid, 0, 0);

        var popupActions = new FlexLayout()
        {
            Padding = new Thickness(2),
            AlignContent = FlexAlignContent.Start,
            Direction = FlexDirection.Column,
            AlignItems = FlexAlignItems.Center,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            WidthRequest = 200,
        };

        var popupPriceHistory = CommandButton("Price History", "WpriceHistoryBtn", "PriceHistoryCommand", "IsPriecHistoryEnabled");
        popupPriceHistory.Margin = new Thickness(4);
        popupActions.Children.Add(popupPriceHistory);

        var popupCustomerSync = CommandButton("Customer Sync", "CustomerSyncBtnPh", "CustomerSyncCommand");
        popupCustomerSync.Margin = new Thickness(4);
        popupActions.Children.Add(popupCustomerSync);

        var popupUpdate = CommandButton("Update", "WUpdateBtn", "UpdateViewCommand");
        popupUpdate.Margin = new Thickness(4);
        popupActions.Children.Add(popupUpdate);

        var popupNewCustomer = CommandButton("Add New Customer", "WnewCustomerBtn", "NewCustomerCommand", "IsVisibleAddCustomer");
        popupNewCustomer.Margin = new Thickness(4);
        popupActions.Children.Add(popupNewCustomer);

        AddAt(popupGrid, popupActions, 1, 0);

        ButtonsPopUp.Content = popupGrid;
        Backdrop.Content = ButtonsPopUp;
        AddAt(mainGrid, Backdrop, 0, 0);

        Content = mainGrid;
    }
}
