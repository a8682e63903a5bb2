/*
 * Builds the payment receive page in code: a header for customer, serial number, payment mode,
 * reference and amount entry, a payment data grid with a no-data label, bound totals, and footer
 * buttons. Data and commands reach the controls through bindings by property name. Device idiom
 * and platform choose the margins, sizes and grid positions.
 */
using System.Linq;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using BelraTro.CustomControls;
using CompatGrid = Telerik.Maui.Controls.Compatibility.DataGrid;
using RadComboBox = Telerik.Maui.Controls.RadComboBox;

namespace BelraTro.Views;

public partial class PaymentReceiveView : MasterContentPage
{
    private Entry srNoPh;
    private Entry refNoPh;
    private CustomDecimalPricePayment paymentAmtPh;
    private CompatGrid.RadDataGrid itemDataGrid;
    private Label PaymentGridNoDataLabelPh;

    /// <summary>
    /// A tablet is neither phone nor desktop, so it gets the wide layout but the smaller
    /// desktop-only margins and spacing.
    /// </summary>
    private static bool IsPhone => DeviceInfo.Idiom == DeviceIdiom.Phone;

    private static bool IsDesktop => DeviceInfo.Idiom == DeviceIdiom.Desktop;

    /// <summary>
    /// A missing key or a resource of another type throws instead of falling back.
    /// </summary>
    private static T GetResource<T>(string key) => (T)Application.Current.Resources[key];

    private static RowDefinitionCollection Rows(params GridLength[] heights) =>
        new RowDefinitionCollection(heights.Select(height => new RowDefinition(height)).ToArray());

    private static ColumnDefinitionCollection Columns(params GridLength[] widths) =>
        new ColumnDefinitionCollection(widths.Select(width => new ColumnDefinition(width)).ToArray());

    /// <summary>
    /// On Android and WinUI the given default is ignored. On iOS, (8,0,0,0) is returned unchanged.
    /// </summary>
    private static Thickness EntryMargin(Thickness defaultMargin)
    {
        if (DeviceInfo.Platform == DevicePlatform.Android)
            return new Thickness(4, 0, 6, 0);
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
            return new Thickness(0);
        return defaultMargin;
    }

    /// <summary>
    /// The height is 36 on iOS and 40 everywhere else.
    /// </summary>
    private static Border CreateRoundedBorder(View content, Thickness margin) => new Border
    {
        Padding = new Thickness(0),
        StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(10) },
        HeightRequest = DeviceInfo.Platform == DevicePlatform.iOS ? 36 : 40,
        Stroke = GetResource<Color>("Primary"),
        StrokeThickness = 1,
        Margin = margin,
        Content = content
    };

    /// <summary>
    /// On phone, the header has seven rows: the reference moves to row 4 and the amount grid to row
    /// 5, under the two label/value columns. Otherwise both sit in columns 3–5 beside the serial
    /// number and mode rows. The root leaves row 1 as a 3-unit gap between the content and the
    /// footer.
    /// </summary>
    private void InitializeComponent()
    {
        Shell.SetNavBarIsVisible(this, false);

        #region Bindings
        this.SetValue(MasterContentPage.PageTitleProperty, "Payment Receive");
        this.SetBinding(MasterContentPage.IsActivityInProgresProperty, new Binding(nameof(PaymentReceiveViewModel.IsActivityInProgres), BindingMode.OneWay));
        #endregion Bindings

        // Header: customer, serial number, payment mode, reference and amount
        var customerNameLabel = new Label
        {
            VerticalTextAlignment = TextAlignment.End,
            VerticalOptions = LayoutOptions.EndAndExpand,
            Margin = IsDesktop ? new Thickness(0, 10, 0, 0) : new Thickness(0),
            TextColor = GetResource<Color>("Primary"),
            FontSize = 22
        };
        customerNameLabel.SetBinding(Label.TextProperty, "DeliveredOrder.CustomerName");
        Grid.SetRow(customerNameLabel, 0);
        Grid.SetColumnSpan(customerNameLabel, IsPhone ? 2 : 6);

        var headerSeparator = new BoxView
        {
            Color = GetResource<Color>("Primary"),
            HeightRequest = 1,
            VerticalOptions = LayoutOptions.Start
        };
        Grid.SetRow(headerSeparator, 1);
        Grid.SetColumnSpan(headerSeparator, IsPhone ? 2 : 6);

        var srNoLabel = new Label
        {
            Text = "Sr. No#:",
            TextColor = GetResource<Color>("SrNoTextColor"),
            FontSize = 14,
            Margin = IsPhone ? new Thickness(0) : new Thickness(5, 20, 0, 5),
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetRow(srNoLabel, 2);
        Grid.SetColumn(srNoLabel, 0);

        srNoPh = new Entry
        {
            AutomationId = "SrNoEntry",
            HorizontalTextAlignment = TextAlignment.Start,
            Margin = EntryMargin(new Thickness(8, 0, 0, 0)),
            Placeholder = "#",
            Keyboard = Keyboard.Numeric,
            IsReadOnly = true
        };
        srNoPh.SetBinding(Entry.TextProperty, "SrNumber");

        var srNoBorder = CreateRoundedBorder(srNoPh, IsDesktop ? new Thickness(0, 20, 0, 5) : new Thickness(0));
        Grid.SetRow(srNoBorder, 2);
        Grid.SetColumn(srNoBorder, 1);

        var paymentModeLabel = new Label
        {
            Text = "Mode of Payment:",
            TextColor = GetResource<Color>("ModeOfPaymantTextColor"),
            FontSize = 14,
            Margin = IsPhone ? new Thickness(0) : new Thickness(5),
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetRow(paymentModeLabel, 3);
        Grid.SetColumn(paymentModeLabel, 0);

        var paymentModeComboBox = new RadComboBox();
        Grid.SetRow(paymentModeComboBox, 3);
        Grid.SetColumn(paymentModeComboBox, 1);
        paymentModeComboBox.SetValue(RadComboBox.DropDownHeightProperty, 108d);
        paymentModeComboBox.SetBinding(RadComboBox.ItemsSourceProperty, "PaymentMethods");
        paymentModeComboBox.SetBinding(RadComboBox.SelectedItemProperty, "PaymentMethod");
        paymentModeComboBox.SetValue(RadComboBox.IsEditableProperty, false);
        paymentModeComboBox.SetValue(RadComboBox.SearchTextPathProperty, "Name");
        paymentModeComboBox.SetValue(RadComboBox.DisplayMemberPathProperty, "Name");
        paymentModeComboBox.SetAppThemeColor(RadComboBox.DropDownBackgroundColorProperty, GetResource<Color>("LightBackground"), GetResource<Color>("DarkBackground"));
        paymentModeComboBox.SetValue(RadComboBox.DropDownBorderThicknessProperty, new Thickness(0));
        paymentModeComboBox.HorizontalOptions = LayoutOptions.FillAndExpand;

        var verticalSeparator = new BoxView
        {
            Color = GetResource<Color>("Primary"),
            WidthRequest = 1,
            Margin = new Thickness(10, 0),
            IsVisible = !IsPhone
        };
        Grid.SetRow(verticalSeparator, 2);
        Grid.SetColumn(verticalSeparator, 2);
        Grid.SetRowSpan(verticalSeparator, 2);

        var refNoLabel = new Label
        {
            Text = "Ref.# :",
            TextColor = Colors.Gray,
            FontSize = 14,
            VerticalOptions = LayoutOptions.CenterAndExpand,
            WidthRequest = IsPhone ? 100 : 120
        };
        Grid.SetRow(refNoLabel, IsPhone ? 4 : 2);
        Grid.SetColumn(refNoLabel, IsPhone ? 0 : 3);

        refNoPh = new Entry
        {
            AutomationId = "RefNoEntry",
            HorizontalTextAlignment = TextAlignment.Start,
            Margin = EntryMargin(new Thickness(8, 0, 0, 0)),
            Placeholder = "#"
        };
        refNoPh.SetBinding(Entry.TextProperty, "RefNumber");

        var refNoBorder = CreateRoundedBorder(refNoPh, IsDesktop ? new Thickness(0, 20, 0, 5) : new Thickness(0));
        Grid.SetRow(refNoBorder, IsPhone ? 4 : 2);
        Grid.SetColumn(refNoBorder, IsPhone ? 1 : 4);
        Grid.SetColumnSpan(refNoBorder, 2);

        var paymentAmountLabel = new Label
        {
            Text = "Payment Amount :",
            TextColor = GetResource<Color>("PaymentAmountTextColor"),
            FontSize = 14,
            Margin = IsPhone ? new Thickness(0) : new Thickness(0, 0, 5, 0),
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        Grid.SetColumn(paymentAmountLabel, 0);

        paymentAmtPh = new CustomDecimalPricePayment
        {
            AutomationId = "PaymentAmtEntry",
            Margin = EntryMargin(new Thickness(0, 0, 8, 0)),
            HorizontalOptions = LayoutOptions.FillAndExpand
        };
        paymentAmtPh.SetBinding(CustomDecimalPricePayment.TextProperty, "PaymentAmount");

        var paymentAmountBorder = CreateRoundedBorder(paymentAmtPh, new Thickness(0, 0, 0, 5));
        paymentAmountBorder.HorizontalOptions = LayoutOptions.FillAndExpand;
        Grid.SetColumn(paymentAmountBorder, 1);

        var addButton = new Button
        {
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Text = "Add",
            AutomationId = "AddBtn"
        };
        addButton.SetBinding(Button.CommandProperty, "AddCommand");
        addButton.SetBinding(VisualElement.IsEnabledProperty, "IsAddEnable");
        if (DeviceInfo.Platform == DevicePlatform.WinUI)
            addButton.Margin = new Thickness(8, 0, 0, 8);
        else if (DeviceInfo.Platform == DevicePlatform.Android)
            addButton.Margin = new Thickness(8, 0, 0, 6);
        else
            addButton.Margin = new Thickness(8, 0, 0, 4);
        Grid.SetColumn(addButton, 2);

        var paymentAmountGrid = new Grid
        {
            ColumnDefinitions = IsPhone
                ? Columns(new GridLength(100), GridLength.Star, new GridLength(90))
                : Columns(GridLength.Auto, GridLength.Star, new GridLength(90))
        };
        Grid.SetRow(paymentAmountGrid, IsPhone ? 5 : 3);
        Grid.SetColumn(paymentAmountGrid, IsPhone ? 0 : 3);
        Grid.SetColumnSpan(paymentAmountGrid, 3);
        paymentAmountGrid.Children.Add(paymentAmountLabel);
        paymentAmountGrid.Children.Add(paymentAmountBorder);
        paymentAmountGrid.Children.Add(addButton);

        var headerGrid = new Grid
        {
            RowDefinitions = IsPhone
                ? Rows(GridLength.Auto, new GridLength(1), new GridLength(40), new GridLength(40), new GridLength(40), new GridLength(40), GridLength.Auto)
                : Rows(GridLength.Auto, new GridLength(1), GridLength.Auto, GridLength.Auto, GridLength.Auto),
            Padding = new Thickness(10),
            RowSpacing = IsDesktop ? 20 : 12,
            ColumnDefinitions = IsPhone
                ? Columns(new GridLength(100), GridLength.Star)
                : Columns(GridLength.Auto, GridLength.Star, new GridLength(24), GridLength.Auto, GridLength.Star)
        };
        headerGrid.SetAppThemeColor(VisualElement.BackgroundColorProperty, Colors.White, Color.FromArgb("#CAEFFF"));
        headerGrid.Children.Add(customerNameLabel);
        headerGrid.Children.Add(headerSeparator);
        headerGrid.Children.Add(srNoLabel);
        headerGrid.Children.Add(srNoBorder);
        headerGrid.Children.Add(paymentModeLabel);
        headerGrid.Children.Add(paymentModeComboBox);
        headerGrid.Children.Add(verticalSeparator);
        headerGrid.Children.Add(refNoLabel);
        headerGrid.Children.Add(refNoBorder);
        headerGrid.Children.Add(paymentAmountGrid);

        var headerBorder = new Border
        {
            BackgroundColor = GetResource<Color>("LightBgFrame"),
            Padding = new Thickness(2),
            Content = headerGrid
        };
        Grid.SetRow(headerBorder, 0);

        // Payment list
        itemDataGrid = new CompatGrid.RadDataGrid();
        Grid.SetRow(itemDataGrid, 0);
        itemDataGrid.SetBinding(CompatGrid.RadDataGrid.ItemsSourceProperty, "PaymentList");
        itemDataGrid.SetValue(CompatGrid.RadDataGrid.LoadOnDemandBufferItemsCountProperty, 2);
        itemDataGrid.SetValue(CompatGrid.RadDataGrid.FrozenColumnsSplitterStyleProperty, new CompatGrid.DataGridFrozenColumnsSplitterStyle { Width = 0 });
        itemDataGrid.SetValue(CompatGrid.RadDataGrid.SelectionStyleProperty, new CompatGrid.DataGridBorderStyle
        {
            BackgroundColor = GetResource<Color>("RowSelect"),
            BorderColor = GetResource<Color>("LightBgFrame"),
            BorderThickness = new Thickness(2)
        });

        PaymentGridNoDataLabelPh = new Label
        {
            Text = "No data available.",
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.CenterAndExpand
        };
        PaymentGridNoDataLabelPh.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleNoData");

        var paymentGridContainer = new Grid
        {
            RowDefinitions = Rows(GridLength.Star),
            Style = GetResource<Style>("BackgroundGridStyle"),
            Padding = new Thickness(2)
        };
        Grid.SetRow(paymentGridContainer, 1);
        paymentGridContainer.Children.Add(itemDataGrid);
        paymentGridContainer.Children.Add(PaymentGridNoDataLabelPh);

        // Totals
        var totalAmountSpan = new Span();
        totalAmountSpan.SetBinding(Span.TextProperty, new Binding("TotalAmount", stringFormat: " {0:C2}"));
        var totalAmountLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.StartAndExpand,
            FormattedText = new FormattedString { Spans = { new Span { Text = "Total Amount : " }, totalAmountSpan } }
        };
        Grid.SetRow(totalAmountLabel, 2);
        Grid.SetColumn(totalAmountLabel, 0);

        var dueAmountSpan = new Span();
        dueAmountSpan.SetBinding(Span.TextProperty, new Binding("DueAmount", stringFormat: " {0:C2}"));
        var dueAmountLabel = new Label
        {
            HorizontalOptions = LayoutOptions.End,
            FontAttributes = FontAttributes.Bold,
            VerticalOptions = LayoutOptions.EndAndExpand,
            FormattedText = new FormattedString { Spans = { new Span { Text = "Due Amount : " }, dueAmountSpan } }
        };
        Grid.SetRow(dueAmountLabel, 2);
        Grid.SetColumn(dueAmountLabel, 1);

        var contentGrid = new Grid
        {
            RowDefinitions = Rows(GridLength.Auto, GridLength.Star, GridLength.Auto),
            RowSpacing = 6
        };
        Grid.SetRow(contentGrid, 0);
        contentGrid.Children.Add(headerBorder);
        contentGrid.Children.Add(paymentGridContainer);
        contentGrid.Children.Add(totalAmountLabel);
        contentGrid.Children.Add(dueAmountLabel);

        // Footer buttons
        var footerSeparator = new BoxView { HeightRequest = 1 };
        Grid.SetRow(footerSeparator, 0);
        Grid.SetColumnSpan(footerSeparator, 2);

        var signatureButton = new Button
        {
            Text = "Delivery Acceptance Signature",
            AutomationId = "ClearAllBtn",
            Padding = IsPhone ? new Thickness(7) : new Thickness(12, 7),
            FontAutoScalingEnabled = true,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(6, 0)
        };
        signatureButton.SetBinding(Button.CommandProperty, "DeliveryAcceptanceSignatureCommand");
        Grid.SetRow(signatureButton, 1);
        Grid.SetColumn(signatureButton, 0);

        var resetButton = new Button
        {
            Text = "Reset Delivered Qty",
            AutomationId = "TaxDetailBtn",
            Padding = IsPhone ? new Thickness(7) : new Thickness(12, 7),
            FontAutoScalingEnabled = true,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(6, 0, 0, 0)
        };
        resetButton.SetBinding(Button.CommandProperty, "ResetDeliveredQtyCommand");
        Grid.SetRow(resetButton, 1);
        Grid.SetColumn(resetButton, 1);

        var footerGrid = new Grid
        {
            RowDefinitions = Rows(new GridLength(1), GridLength.Auto),
            RowSpacing = 8,
            ColumnDefinitions = Columns(GridLength.Star, GridLength.Auto),
            AutomationId = "LODFooterGrid",
            VerticalOptions = LayoutOptions.EndAndExpand,
            Margin = new Thickness(2, 0, 2, 10),
            Padding = new Thickness(0, 2),
            HeightRequest = 56
        };
        CompressedLayout.SetIsHeadless(footerGrid, true);
        Grid.SetRow(footerGrid, 2);
        footerGrid.Children.Add(footerSeparator);
        footerGrid.Children.Add(signatureButton);
        footerGrid.Children.Add(resetButton);

        var rootGrid = new Grid
        {
            RowDefinitions = Rows(GridLength.Star, new GridLength(3), GridLength.Auto),
            Padding = new Thickness(4),
            RowSpacing = 6
        };
        CompressedLayout.SetIsHeadless(rootGrid, true);
        rootGrid.Children.Add(contentGrid);
        rootGrid.Children.Add(footerGrid);

        Content = rootGrid;
    }
}
