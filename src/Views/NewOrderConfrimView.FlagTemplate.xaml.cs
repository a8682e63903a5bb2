/*
 * Builds the item template for a list of flag entries: each item is a two-column grid with a
 * checkbox bound to IsSelected and a label bound to FlagText. The factory runs each time the
 * template creates content, so every item gets its own controls and visual state groups.
 */
using CommunityToolkit.Maui.Views;
using BelraTro.CustomControls;
using BelraTro.Services;
using BelraTro.ViewModels;

namespace BelraTro.Views
{
    public partial class NewOrderConfrimView : MasterContentPage
    {
        private static DataTemplate CreateFlagItemTemplate()
        {
            return new DataTemplate(() =>
            {
                bool isWindows = DeviceInfo.Platform == DevicePlatform.WinUI;

                // A default Thickness is zero, so platforms other than Windows and Mac Catalyst
                // get no margin.
                Thickness itemMargin = default;
                if (isWindows)
                {
                    itemMargin = new Thickness(6, 0);
                }
                else if (DeviceInfo.Platform == DevicePlatform.MacCatalyst)
                {
                    itemMargin = new Thickness(8);
                }

                var itemGrid = new Grid
                {
                    StyleId = "ItemGrid",
                    ColumnDefinitions =
                    {
                        new ColumnDefinition(new GridLength(34)),
                        new ColumnDefinition(new GridLength(240))
                    },
                    ColumnSpacing = 4,
                    HeightRequest = 20,
                    BackgroundColor = Colors.Transparent,
                    Margin = itemMargin
                };

                // Normal and Selected set the same color, so selecting an item leaves its
                // background unchanged and only the checkbox shows the selection.
                Color stateBackground = isWindows ? Colors.Transparent : Colors.WhiteSmoke;

                var normalState = new VisualState { Name = "Normal" };
                normalState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = stateBackground });

                var selectedState = new VisualState { Name = "Selected" };
                selectedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = stateBackground });

                var commonStates = new VisualStateGroup { Name = "CommonStates" };
                commonStates.States.Add(normalState);
                commonStates.States.Add(selectedState);

                var stateGroups = new VisualStateGroupList();
                stateGroups.Add(commonStates);
                VisualStateManager.SetVisualStateGroups(itemGrid, stateGroups);

                // InputTransparent lets taps reach the item beneath, so the box only mirrors
                // IsSelected and cannot be toggled directly.
                var selectedCheckBox = new CheckBox
                {
                    InputTransparent = true
                };
                selectedCheckBox.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsSelected"));
                // With no column set, the checkbox sits in column 0, the 34-unit column.
                itemGrid.Children.Add(selectedCheckBox);

                var flagLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = isWindows ? 16 : 18
                };
                // Column 1 is the 240-unit column to the right of the checkbox, separated from it
                // by the 4-unit column spacing.
                Grid.SetColumn(flagLabel, 1);
                flagLabel.SetBinding(Label.TextProperty, new Binding("FlagText"));
                itemGrid.Children.Add(flagLabel);

                return itemGrid;
            });
        }
    }
}
