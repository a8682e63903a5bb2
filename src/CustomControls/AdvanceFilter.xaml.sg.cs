/*
 * Builds the advance filter panel in code. A dashed card holds a scrolling list of expanders from
 * AdvanceCustomFieldList, a chip area bound two-way to SelectedItems, and close, clear and apply
 * buttons. A rounded header is added on top. Margins and visibility vary by device idiom.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;

namespace BelraTro.CustomControls
{
    public partial class AdvanceFilter : Grid
    {
        private ScrollView expanderScrollView;
        private VerticalStackLayout customInfo;
        private Border chipSection;
        private Button closeFilter;
        private Button cLearAllBtn;
        private Button applyBtn;

        /// <summary>
        /// These attributes let callers use the six fields without null checks once this method
        /// returns.
        /// </summary>
        [MemberNotNull(nameof(expanderScrollView))]
        [MemberNotNull(nameof(customInfo))]
        [MemberNotNull(nameof(chipSection))]
        [MemberNotNull(nameof(closeFilter))]
        [MemberNotNull(nameof(cLearAllBtn))]
        [MemberNotNull(nameof(applyBtn))]
        private void InitializeComponent()
        {
            string close = "\udb85\udcef";
            string expanderCloseIcon = "\udb80\udd56";
            bool isDesktop = DeviceInfo.Idiom == DeviceIdiom.Desktop;
            bool isPhone = DeviceInfo.Idiom == DeviceIdiom.Phone;

            var customInfo = new VerticalStackLayout();
            var expanderScrollView = new ScrollView();
            var tagChipList = new FlexLayout();
            var tagSectionScrollView = new ScrollView();
            var tagContainer = new Grid();
            var chipSection = new Border();
            var closeFilter = new Button();
            var cLearAllBtn = new Button();
            var applyBtn = new Button();
            var innerGrid = new Grid();
            var contentGrid = new Grid();
            var expanderContainer = new Border();
            var expanderTitle = new Label();
            var closeBtn = new Button();
            var headerGrid = new Grid();
            var headerSection = new Border();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            void RegisterName(string name, Element element)
            {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }
            RegisterName("expanderScrollView", expanderScrollView);
            RegisterName("customInfo", customInfo);
            RegisterName("chipSection", chipSection);
            RegisterName("closeFilter", closeFilter);
            RegisterName("cLearAllBtn", cLearAllBtn);
            RegisterName("applyBtn", applyBtn);
            this.expanderScrollView = expanderScrollView;
            this.customInfo = customInfo;
            this.chipSection = chipSection;
            this.closeFilter = closeFilter;
            this.cLearAllBtn = cLearAllBtn;
            this.applyBtn = applyBtn;

            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star));

            expanderContainer.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8, 8, 8, 8) };
            expanderContainer.Stroke = ToBrush(GetStaticResource("AdvanceFilterStrokeColor"));
            expanderContainer.StrokeDashArray = (DoubleCollection)new DoubleCollectionConverter().ConvertFromInvariantString("4,3");
            expanderContainer.StrokeDashOffset = 6;
            expanderContainer.StrokeThickness = 1;
            expanderContainer.BackgroundColor = (Color)GetStaticResource("AdvanceFilterBackgroundColor");

            contentGrid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(50)),
                                                                     new RowDefinition(GridLength.Star),
                                                                     new RowDefinition(GridLength.Auto),
                                                                     new RowDefinition(GridLength.Auto));

            Grid.SetRow(expanderScrollView, 1);
            expanderScrollView.Orientation = ScrollOrientation.Vertical;
            expanderScrollView.Scrolled += ScrollView_Scrolled;
            customInfo.Margin = new Thickness(10);
            customInfo.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("AdvanceCustomFieldList"));
            BindableLayout.SetItemTemplate(customInfo, new DataTemplate(CreateCustomFieldExpander));
            expanderScrollView.Content = customInfo;
            contentGrid.Children.Add(expanderScrollView);

            Grid.SetRow(chipSection, 2);
            chipSection.Stroke = ToBrush(GetStaticResource("AdvanceFilterStrokeColor"));
            chipSection.StrokeDashArray = (DoubleCollection)new DoubleCollectionConverter().ConvertFromInvariantString("4,3");
            chipSection.StrokeThickness = 1;
            chipSection.StrokeDashOffset = 6;
            chipSection.Margin = isDesktop ? new Thickness(-2, 0, -2, 0) : new Thickness(0, 0, 0, 0);
            chipSection.BackgroundColor = (Color)GetStaticResource("AdvanceFilterBackgroundColor");
            chipSection.HeightRequest = 90;

            tagSectionScrollView.Orientation = ScrollOrientation.Vertical;
            tagSectionScrollView.Padding = new Thickness(0, 6);
            tagSectionScrollView.HeightRequest = 90;
            tagSectionScrollView.HorizontalOptions = LayoutOptions.FillAndExpand;

            tagChipList.Margin = new Thickness(0, 0, 0, 8);
            tagChipList.AlignContent = FlexAlignContent.Start;
            tagChipList.BackgroundColor = Colors.Transparent;
            tagChipList.AlignItems = FlexAlignItems.Start;
            tagChipList.HorizontalOptions = LayoutOptions.FillAndExpand;
            tagChipList.VerticalOptions = LayoutOptions.FillAndExpand;
            tagChipList.Direction = FlexDirection.Column;
            tagChipList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("SelectedItems", BindingMode.TwoWay));
            tagChipList.Wrap = FlexWrap.Wrap;
            BindableLayout.SetItemTemplate(tagChipList, new DataTemplate(LoadSelectedItemTemplate));
            tagSectionScrollView.Content = tagChipList;
            tagContainer.Children.Add(tagSectionScrollView);
            chipSection.Content = tagContainer;
            contentGrid.Children.Add(chipSection);

            Grid.SetRow(innerGrid, 3);
            innerGrid.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star),
                                                                         new ColumnDefinition(GridLength.Star),
                                                                         new ColumnDefinition(GridLength.Auto));
            innerGrid.HeightRequest = 60;

            Grid.SetRow(closeFilter, 0);
            Grid.SetColumn(closeFilter, 0);
            closeFilter.Text = "Close Filter";
            closeFilter.Margin = new Thickness(0);
            closeFilter.Padding = new Thickness(8);
            closeFilter.TextColor = (Color)GetStaticResource("Primary");
            closeFilter.FontSize = 14;
            closeFilter.FontFamily = "QuestrialRegular";
            closeFilter.FontAutoScalingEnabled = true;
            closeFilter.IsVisible = isPhone;
            closeFilter.AutomationId = "closeFilter";
            closeFilter.HorizontalOptions = LayoutOptions.StartAndExpand;
            closeFilter.BorderColor = (Color)GetStaticResource("White");
            closeFilter.BackgroundColor = (Color)GetStaticResource("White");
            closeFilter.HeightRequest = 40;
            closeFilter.Clicked += closeFilter_Clicked;
            var fontImageSource = new FontImageSource();
            fontImageSource.FontFamily = "materialdesignicons-webfont.ttf";
            fontImageSource.Color = (Color)GetStaticResource("Primary");
            fontImageSource.Glyph = close;
            fontImageSource.Size = 25;
            closeFilter.ImageSource = fontImageSource;
            innerGrid.Children.Add(closeFilter);

            cLearAllBtn.AutomationId = "cLearAllBtn";
            cLearAllBtn.Text = "Clear All";
            Grid.SetColumn(cLearAllBtn, 1);
            cLearAllBtn.Clicked += cLearAllBtn_Clicked;
            cLearAllBtn.HorizontalOptions = isPhone ? LayoutOptions.CenterAndExpand : LayoutOptions.EndAndExpand;
            cLearAllBtn.Style = (Style)GetStaticResource("FilterClearButtonStyle");
            cLearAllBtn.Margin = isDesktop ? new Thickness(0, 0, -10, 0) : new Thickness(0, 0, 0, 0);
            cLearAllBtn.FontSize = 16;
            cLearAllBtn.FontAutoScalingEnabled = true;
            innerGrid.Children.Add(cLearAllBtn);

            applyBtn.AutomationId = "applyBtn";
            Grid.SetColumn(applyBtn, 2);
            applyBtn.Text = "Apply";
            applyBtn.Clicked += applyBtn_Clicked;
            applyBtn.HorizontalOptions = LayoutOptions.EndAndExpand;
            applyBtn.BackgroundColor = Colors.Transparent;
            applyBtn.TextColor = (Color)GetStaticResource("Primary");
            applyBtn.BorderColor = (Color)GetStaticResource("Primary");
            applyBtn.BorderWidth = 1;
            innerGrid.Children.Add(applyBtn);
            contentGrid.Children.Add(innerGrid);
            expanderContainer.Content = contentGrid;
            Children.Add(expanderContainer);

            Grid.SetRow(headerSection, 0);
            headerSection.Margin = isDesktop ? new Thickness(-1, -1, -1, 0) : new Thickness(0);
            headerSection.StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(8, 8, 0, 0) };
            headerSection.BackgroundColor = (Color)GetStaticResource("LightBgFrame");
            headerSection.HeightRequest = 50;
            headerSection.VerticalOptions = LayoutOptions.StartAndExpand;

            expanderTitle.Text = "ADVANCE FILTER";
            expanderTitle.AutomationId = "advanceFilter";
            expanderTitle.VerticalOptions = LayoutOptions.CenterAndExpand;
            expanderTitle.Margin = new Thickness(6, 0, 0, 0);
            expanderTitle.TextColor = (Color)GetStaticResource("Primary");
            headerGrid.Children.Add(expanderTitle);

            closeBtn.Text = expanderCloseIcon;
            closeBtn.Style = (Style)GetStaticResource("ImgButtonStyle");
            closeBtn.Clicked += closeBtn_Clicked;
            closeBtn.AutomationId = "CloseBtn";
            closeBtn.HorizontalOptions = LayoutOptions.EndAndExpand;
            headerGrid.Children.Add(closeBtn);
            headerSection.Content = headerGrid;
            Children.Add(headerSection);
        }

        /// <summary>
        /// A chip for one selected filter: its title and a button that removes it.
        /// </summary>
        private View LoadSelectedItemTemplate()
        {
            // Every chip's delete button uses the same handler.
            var chip = new HorizontalStackLayout { Spacing = 4, Margin = new Thickness(4) };
            var title = new Label { VerticalOptions = LayoutOptions.Center };
            title.SetBinding(Label.TextProperty, "CustomFields.Title");
            var deleteChipBtn = new Button { Text = "x" };
            deleteChipBtn.Clicked += deleteChipBtn_Clicked;
            chip.Children.Add(title);
            chip.Children.Add(deleteChipBtn);
            return chip;
        }

        /// <summary>
        /// A static resource may be a Color or already a Brush. A Color is wrapped in a solid
        /// brush, and anything else is cast.
        /// </summary>
        private static Brush ToBrush(object value) => value is Color color ? new SolidColorBrush(color) : (Brush)value;
    }
}
