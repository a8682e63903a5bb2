/*
 * Builds the Shell menu-item template in code rather than XAML. Each generated cell is a ViewCell
 * whose grid stacks an icon-font label over a small title label, both bound to the item's MenuIcon
 * and Title. A CommonStates group switches between a transparent Normal look and a Selected look
 * that recolors both labels and sets a theme-dependent background. The Selected background comes
 * from an AppThemeBindingExtension, which needs a service provider; the nested SetterValueTarget
 * supplies one that reports the target Setter.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace BelraTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        /// <summary>
        /// Each call returns a new DataTemplate whose factory runs once per cell, so every cell
        /// gets its own grid, labels, visual states and name scope.
        /// </summary>
        private DataTemplate LoadDataTemplate() =>

        new DataTemplate(() =>
        {
            Grid grid = new Grid
            {
                RowDefinitions = { new RowDefinition(GridLength.Auto) },
                Padding = new Thickness(8),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 50
            };
            {
                // The grid and both labels bind AutomationId to Title, so an item's title also
                // serves as its automation identifier.
                grid.SetBinding(Grid.AutomationIdProperty, new Binding("Title"));
            };
            VisualStateGroup commonStates = new VisualStateGroup()
            {
                Name = "CommonStates"
            };
            VisualState normalGroup = new VisualState()
            {
                Name = "Normal",
                Setters = {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent }
                }
            };
            commonStates.States.Add(normalGroup);
            Setter selectedBackground = new Setter { Property = VisualElement.BackgroundColorProperty };
            // ProvideValue is given a SetterValueTarget as its service provider, which reports
            // this Setter's Value property as the target. The resulting binding yields White under
            // the light theme and the other color under the dark theme.
            selectedBackground.Value = ((IMarkupExtension<BindingBase>)new AppThemeBindingExtension { Light = Colors.White, Dark = Color.FromArgb("#CAEFFF") })
                .ProvideValue(new SetterValueTarget(selectedBackground));
            // TargetName values "image" and "label" point these setters at the two labels, which
            // works only because of the names registered in the cell's name scope below.
            VisualState selectedGroup = new VisualState()
            {
                Name = "Selected",
                Setters =
                {
                    new Setter{TargetName="label", Property= Label.TextColorProperty, Value=Color.FromArgb("#034673")},
                    new Setter{TargetName="image", Property= Label.TextColorProperty, Value=Color.FromArgb("#034673")},
                    selectedBackground
                }
            };
            
            commonStates.States.Add(selectedGroup);
            VisualStateGroupList visualStateGroupList = new VisualStateGroupList
            {
                commonStates
            };
            // The states are attached to the grid, the cell's root view, so a change of state
            // there recolors it and, through TargetName, its labels.
            grid.SetValue(VisualStateManager.VisualStateGroupsProperty, visualStateGroupList);
            Label imageLabel = new Label
            {
                FontFamily  = "materialdesignicons-webfont.ttf",
            
                TextColor = Colors.White,
                FontSize = 25,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                StyleId = "image"
            };
            // The label uses an icon font, so MenuIcon is expected to hold a glyph string rather
            // than an image source.
            imageLabel.SetBinding(Label.TextProperty, new Binding("MenuIcon"));
            imageLabel.SetBinding(Label.AutomationIdProperty, new Binding("Title"));
            Label titleLabel = new Label
            {
                TextColor = Colors.White,
                FontSize = 10,
                FontAutoScalingEnabled = true,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                StyleId = "label"
            };
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleLabel.SetBinding(Label.AutomationIdProperty, new Binding("Title"));
            VerticalStackLayout verticalStackLayout = new VerticalStackLayout
            {
                imageLabel,
                titleLabel
            };
            verticalStackLayout.Spacing = 4;
            verticalStackLayout.VerticalOptions = LayoutOptions.FillAndExpand;
            verticalStackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            grid.Add(verticalStackLayout, 0);

            ViewCell viewCell = new ViewCell { View = grid };
            Microsoft.Maui.Controls.Internals.NameScope nameScope = new Microsoft.Maui.Controls.Internals.NameScope();
            // Registering the labels under "image" and "label" in a scope on the cell lets the
            // Selected setters find their TargetName elements; without it those setters have no
            // element to act on.
            Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(viewCell, nameScope);
            ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("image", imageLabel);
            ((Microsoft.Maui.Controls.Internals.INameScope)nameScope).RegisterName("label", titleLabel);
            return viewCell;
        });

        /// <summary>
        /// Minimal service provider passed to the markup extension's ProvideValue.
        /// </summary>
        private sealed class SetterValueTarget : IServiceProvider, IProvideValueTarget
        {
            private readonly Setter setter;

            public SetterValueTarget(Setter setter)
            {
                this.setter = setter;
            }

            public object TargetObject => setter;

            /// <summary>
            /// Reflection yields the PropertyInfo for Setter.Value, the member being set.
            /// </summary>
            public object TargetProperty => typeof(Setter).GetProperty(nameof(Setter.Value));

            /// <summary>
            /// Answers only requests for IProvideValueTarget, with itself; every other service type
            /// gets null.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
