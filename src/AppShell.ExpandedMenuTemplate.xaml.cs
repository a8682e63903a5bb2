/*
 * Builds a menu-item list cell in code: a two-column grid holding an icon-glyph label and a title
 * label, bound to the item's MenuIcon and Title. A name scope on the cell lets the "Selected"
 * visual state's setters find both labels by name and recolor them. The grid background switches
 * through a theme-dependent value made by CreateThemeBinding. Text colors read the "White"
 * application resource, so Application.Current must hold that key before LoadDataTemplate runs.
 */
using System;
using System.Reflection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Controls.Xaml.Internals;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace BelraTro;

public partial class AppShell : Microsoft.Maui.Controls.Shell
{
    private sealed partial class bs
    {
        /// <summary>
        /// Each call builds a new cell and control tree, so every row gets its own instances. No
        /// binding source is set here, so the bindings resolve against the cell's binding context.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var image = new Label();
            var label = new Label();
            var grid = new Grid();
            var cell = new ViewCell();

            // Setters with a TargetName look up "label" and "image" in this scope, so both must be
            // registered here or the Selected state cannot reach them.
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            nameScope.RegisterName("image", image);
            // StyleId is filled only when it is still null, so it matches the registered name
            // unless something already set it.
            if (image.StyleId == null)
            {
                image.StyleId = "image";
            }
            nameScope.RegisterName("label", label);
            if (label.StyleId == null)
            {
                label.StyleId = "label";
            }

            bool isTablet = DeviceInfo.Idiom == DeviceIdiom.Tablet;

            grid.ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star));
            grid.Padding = new Thickness(8.0);
            // On tablets the row is 40 high and the grid gets a horizontal margin of 5. On other
            // idioms the row is 35 high with no margin.
            grid.RowDefinitions = new RowDefinitionCollection(new RowDefinition(new GridLength(isTablet ? 40 : 35)));
            grid.Margin = isTablet ? new Thickness(5, 0) : default(Thickness);
            grid.SetBinding(Element.AutomationIdProperty, nameof(FlyoutPageItem.Title));
            grid.ColumnSpacing = 10.0;

            var commonStates = new VisualStateGroup { Name = "CommonStates" };

            var normalState = new VisualState { Name = "Normal" };
            normalState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent });
            commonStates.States.Add(normalState);

            // Both text setters in the Selected state share this color, so the icon and the title
            // change together.
            var selectedColor = new Color(0.011764706f, 0.27450982f, 0.4509804f, 1f);
            var selectedState = new VisualState { Name = "Selected" };
            selectedState.Setters.Add(new Setter { TargetName = "label", Property = Label.TextColorProperty, Value = selectedColor });
            selectedState.Setters.Add(new Setter { TargetName = "image", Property = Label.TextColorProperty, Value = selectedColor });
            var selectedBackground = new Setter { Property = VisualElement.BackgroundColorProperty };
            // Passing the setter as the value target makes the extension return a binding that
            // follows the app theme: White in light theme, "#CAEFFF" in dark.
            selectedBackground.Value = CreateThemeBinding(selectedBackground, Colors.White, Color.FromArgb("#CAEFFF"));
            selectedState.Setters.Add(selectedBackground);
            commonStates.States.Add(selectedState);

            var visualStateGroups = new VisualStateGroupList();
            visualStateGroups.Add(commonStates);
            // The Normal state sets the background back to transparent, which undoes the Selected
            // background when the row is no longer selected.
            grid.SetValue(VisualStateManager.VisualStateGroupsProperty, visualStateGroups);

            image.SetBinding(Label.TextProperty, nameof(FlyoutPageItem.MenuIcon));
            image.SetBinding(Element.AutomationIdProperty, nameof(FlyoutPageItem.Title));
            // The icon is drawn as text, with glyphs from MenuIcon rendered in this font file.
            image.FontFamily = "materialdesignicons-webfont.ttf";
            image.TextColor = GetResourceColor("White");
            image.FontSize = 25.0;
            image.VerticalTextAlignment = TextAlignment.Center;
            image.HorizontalOptions = LayoutOptions.FillAndExpand;
            image.VerticalOptions = LayoutOptions.CenterAndExpand;
            grid.Children.Add(image);

            // The title goes in the star column and takes the width left over after the auto-sized
            // icon column.
            Grid.SetColumn(label, 1);
            label.SetBinding(Element.AutomationIdProperty, nameof(FlyoutPageItem.Title));
            label.SetBinding(Label.TextProperty, nameof(FlyoutPageItem.Title));
            label.TextColor = GetResourceColor("White");
            label.VerticalTextAlignment = TextAlignment.Center;
            label.Padding = new Thickness(0.0);
            label.VerticalOptions = LayoutOptions.CenterAndExpand;
            grid.Children.Add(label);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// There is no fallback value. An entry that is not a Color makes the cast throw.
        /// </summary>
        private static Color GetResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        private static BindingBase CreateThemeBinding(Setter setter, Color light, Color dark)
        {
            var extension = new AppThemeBindingExtension { Light = light, Dark = dark };
            var serviceProvider = new XamlServiceProvider();
            // This provider gives the extension its target object (the setter) and target property
            // (Setter.Value), which the extension reads when building its result.
            serviceProvider.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(new object[] { setter }, typeof(Setter).GetRuntimeProperty(nameof(Setter.Value)), Array.Empty<INameScope>(), false));
            return ((IMarkupExtension<BindingBase>)extension).ProvideValue(serviceProvider);
        }
    }
}
