/*
 * Wraps a Telerik RadComboBox in a bordered view with a floating placeholder label and an icon
 * button. Bindable properties pass their values to the inner combo box, label and button through
 * property-changed callbacks. The constructor also binds the combo box's selected item, enabled
 * state and drop-down state back to this view. Focus, tap, selection and icon clicks restyle the
 * border and label from application resources and animate the label up or down. PlaceHolderChanged
 * picks the label's resting place from whether the combo box holds text, and runs once at
 * construction and again on each loss of focus.
 */
using System.Collections;
using System.Reflection;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Messaging;
using SkiaSharp;
using Telerik.Maui.Controls;
using static Microsoft.Maui.Controls.Device;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;
using FlowDirection = Microsoft.Maui.FlowDirection;

namespace BelraTro.CustomControls
{
    public partial class ComboBoxIconView : ContentView
    {
        /// <summary>
        /// Static, so one open/closed flag is shared by every instance of this control;
        /// iconBtn_Clicked flips it and pushes it to the inner combo box.
        /// </summary>
        public static bool IsDropdownOpen = false;
        /// <summary>
        /// The change callback copies the text into lblPlaceholder; null clears the label.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty =
          BindableProperty.Create("Placeholder", typeof(string), typeof(ComboBoxIconView),
              defaultValue: null, propertyChanged: PlaceholderPropertyChanged);

        /// <summary>
        /// Handed to the inner combo box as is, so any IEnumerable works and null removes the
        /// items.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
         BindableProperty.Create("ItemsSource", typeof(IEnumerable), typeof(ComboBoxIconView),
             defaultValue: null, defaultBindingMode: BindingMode.TwoWay, propertyChanged: ItemsSourcePropertyChanged);

        public static readonly BindableProperty SearchTextPathProperty =
          BindableProperty.Create("SearchTextPath", typeof(string), typeof(ComboBoxIconView),
              defaultValue: null, propertyChanged: SearchTextPathPropertyChanged);

        public static readonly BindableProperty DisplayMemberPathProperty =
          BindableProperty.Create("DisplayMemberPath", typeof(string), typeof(ComboBoxIconView),
              defaultValue: null, propertyChanged: DisplayMemberPathPropertyChanged);

        /// <summary>
        /// Has no change callback; the two-way binding made in the constructor keeps it in step
        /// with the inner combo box's SelectedItem.
        /// </summary>
        public static readonly BindableProperty SelectedItemProperty =
         BindableProperty.Create("SelectedItem", typeof(object), typeof(ComboBoxIconView), defaultValue: null, defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty IconButtonProperty =
         BindableProperty.Create("IconButton", typeof(string), typeof(ComboBoxIconView),
             defaultValue: null, propertyChanged: IconButtonPropertyChanged);

        /// <summary>
        /// Run by iconBtn_Clicked with the clicked button as parameter, and only when CanExecute
        /// returns true for it.
        /// </summary>
        public static readonly BindableProperty IconButtonCommandProperty =
         BindableProperty.Create("IconButtonCommand", typeof(ICommand), typeof(ComboBoxIconView), defaultValue: null);

        /// <summary>
        /// Defaults to true; the change callback inverts it, so true leaves the combo box and icon
        /// button disabled and false enables both.
        /// </summary>
        public static readonly BindableProperty IsReadOnlyEntryProperty =
         BindableProperty.Create("IsReadOnlyEntry", typeof(bool), typeof(ComboBoxIconView), defaultValue: true, defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsReadOnlyEntryPropertyPropertyChanged);

        /// <summary>
        /// Works as the opposite of IsReadOnlyEntry: its callback passes the negated values on, so
        /// IsEditable true ends with both controls enabled.
        /// </summary>
        public static readonly BindableProperty IsEditableProperty =
         BindableProperty.Create("IsEditable", typeof(bool), typeof(ComboBoxIconView), defaultValue: true, defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsEditablePropertyChanged);
        /// <summary>
        /// Drives the inner combo box's IsDropDownOpen through both the change callback and the
        /// binding set up in the constructor.
        /// </summary>
        public static readonly BindableProperty IsDropdownOpenCloseProperty =
         BindableProperty.Create("IsDropdownOpenClose", typeof(bool), typeof(ComboBoxIconView), defaultValue: false, defaultBindingMode: BindingMode.TwoWay, propertyChanged: IsDropdownOpenClosePropertyChanged);// false close and true open


        private static void PlaceholderPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (ComboBoxIconView)bindable;
            entry.lblPlaceholder.Text = newValue?.ToString();
        }
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        private static void ItemsSourcePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (ComboBoxIconView)bindable;
            entry.txtEntry.ItemsSource = newValue != null ? (IEnumerable)newValue : null;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        private static void SearchTextPathPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (ComboBoxIconView)bindable;
            entry.txtEntry.SearchTextPath = newValue?.ToString();
        }

        public string SearchTextPath
        {
            get => (string)GetValue(SearchTextPathProperty);
            set => SetValue(SearchTextPathProperty, value);
        }

        private static void DisplayMemberPathPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (ComboBoxIconView)bindable;
            entry.txtEntry.DisplayMemberPath = newValue?.ToString();
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        private static void SelectedItemPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (ComboBoxIconView)bindable;
            entry.txtEntry.SelectedItem = newValue?.ToString();
        }

        public object SelectedItem
        {
            get => (object)GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        private static void IconButtonPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var entry = (ComboBoxIconView)bindable;
            entry.iconBtn.Text = newValue?.ToString();
        }

        public string IconButton
        {
            get => (string)GetValue(IconButtonProperty);
            set => SetValue(IconButtonProperty, value);
        }

        public ICommand IconButtonCommand
        {
            get => (ICommand)GetValue(IconButtonCommandProperty);
            set => SetValue(IconButtonCommandProperty, value);
        }

        public bool IsReadOnlyEntry
        {
            get => (bool)GetValue(IsReadOnlyEntryProperty);
            set => SetValue(IsReadOnlyEntryProperty, value);
        }

        public bool IsEditable
        {
            get => (bool)GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        private static void IsEditablePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Negates both values before reuse, so IsEditable false acts exactly like
            // IsReadOnlyEntry true.
            IsReadOnlyEntryPropertyPropertyChanged(bindable, !(bool)oldValue, !(bool)newValue);
        }

        private static void IsReadOnlyEntryPropertyPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var check = (ComboBoxIconView)bindable;
#pragma warning disable CS0618 // Type or member is obsolete
            // IsEnabled first takes the new value only so the branch below can test it; the branch
            // then sets the opposite. Trace: newValue true gives IsEnabled true here, then the
            // first branch leaves combo box and button disabled; false ends with both enabled. The
            // button background is made transparent either way.
            check.txtEntry.IsEnabled = ((bool)newValue) ? true : false;
            if (check.txtEntry.IsEnabled)
            {
                check.txtEntry.IsEnabled = false;
                check.iconBtn.IsEnabled = false;
                check.iconBtn.BackgroundColor = Colors.Transparent;
            }
            else if (!check.txtEntry.IsEnabled)
            {
                check.txtEntry.IsEnabled = true;
                check.iconBtn.IsEnabled = true;
                check.iconBtn.BackgroundColor = Colors.Transparent;
            }
#pragma warning restore CS0618 // Type or member is obsolete

        }

        public bool IsDropdownOpenClose
        {
            get => (bool)GetValue(IsDropdownOpenCloseProperty);
            set => SetValue(IsDropdownOpenCloseProperty, value);
        }
        private static void IsDropdownOpenClosePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var check = (ComboBoxIconView)bindable;

            check.txtEntry.IsDropDownOpen = (bool)newValue ? true : false;

        }
        /// <summary>
        /// Raised after each selection change in the inner combo box, with this control as sender
        /// and null event arguments.
        /// </summary>
        public event EventHandler? ComboBoxSelectionChanged;
        public ComboBoxIconView()
        {
            // Must run before the bindings and PlaceHolderChanged, since it creates txtEntry,
            // lblPlaceholder, borderEntry and iconBtn.
            InitializeComponent();

            // Two-way with this view as source, so a choice made in the list flows back to
            // SelectedItem and on to whatever is bound to it.
            txtEntry.SetBinding(RadComboBox.SelectedItemProperty,
                      new Binding(nameof(SelectedItem),
                                  BindingMode.TwoWay,
                                  source: this));

            // Ties the enabled state to IsReadOnlyEntry in addition to the change callback, which
            // writes IsEnabled directly.
            txtEntry.SetBinding(VisualElement.IsEnabledProperty,
                     new Binding(nameof(IsReadOnlyEntry),
                                 source: this));
            txtEntry.SetBinding(RadComboBox.IsDropDownOpenProperty,
                     new Binding(nameof(IsDropdownOpenClose),
                                 source: this));
            // Places the label for the initial text: raised if the combo box already shows text,
            // resting otherwise.
            PlaceHolderChanged();
        }

        private void txtEntry_Focused(object sender, FocusEventArgs e)
        {
            lblPlaceholder.BackgroundColor = Colors.White;

            // Colors change only when a Primary resource exists, and the cast expects it to be a
            // Color; the label is raised either way.
            if (Application.Current.Resources.TryGetValue("Primary", out var value))
            {
                Color primaryColor = (Color)value;

                borderEntry.Stroke = primaryColor;
                lblPlaceholder.TextColor = primaryColor;
                iconBtn.TextColor = primaryColor;
            }

            lblPlaceholder.FontSize = 12;
            // Slides the label 20 units up over 80 ms, clear of the entered text; the animation is
            // not awaited.
            lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
        }

        private void txtEntry_Unfocused(object sender, FocusEventArgs e)
        {

            lblPlaceholder.BackgroundColor = Colors.White;

            // PrimaryGray is applied first, then PlaceHolderChanged overrides part of it: the
            // label text always ends as #5B5B5B, and the border turns black when the combo box
            // holds text, keeping gray only when it is empty.
            if (Application.Current.Resources.TryGetValue("PrimaryGray", out var value))
            {
                Color colors = (Color)value;

                borderEntry.Stroke = colors;
                lblPlaceholder.TextColor = colors;
                iconBtn.TextColor = colors;
            }

            PlaceHolderChanged();
        }
        private void PlaceHolderChanged()
        {
            try
            {
                // Whitespace-only text counts as empty, so the label drops back to its resting
                // place at size 13.
                if (!string.IsNullOrWhiteSpace(txtEntry.Text))
                {
                    borderEntry.Stroke = Colors.Black;
                    lblPlaceholder.BackgroundColor = Colors.White;
                    lblPlaceholder.TextColor = Color.FromArgb("#5B5B5B");
                    lblPlaceholder.FontSize = 12;
                    lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
                }
                else
                {
                    lblPlaceholder.TextColor = Color.FromArgb("#5B5B5B");
                    lblPlaceholder.FontSize = 13;
                    lblPlaceholder.TranslateTo(0, 0, 80, Easing.Linear);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with this class and method name instead of being rethrown.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()!.DeclaringType!.Name, MethodBase.GetCurrentMethod()!.Name, "");
            }
        }

        private void TapGestureRecognizer_Tapped(object? sender, EventArgs e)
        {
            // Hands input to the inner combo box, so tapping the gesture's element acts like
            // tapping the combo box itself.
            txtEntry.Focus();
        }

        private void iconBtn_Clicked(object sender, EventArgs e)
        {
            // Flips the shared static flag, not per-instance state, and applies it; this runs
            // before the try, so a later failure still leaves the drop-down toggled.
            IsDropdownOpen = IsDropdownOpen ? false : true;
            txtEntry.IsDropDownOpen = IsDropdownOpen;
            try
            {
                var dropDown = (View)sender;
                var itemSource = dropDown.BindingContext;
                // Raises the label and colors border and label with Primary, but unlike the focus
                // handler leaves the icon button's color as it was.
                if (Application.Current.Resources.TryGetValue("Primary", out var value))
                {
                    Color colors = (Color)value;

                    borderEntry.Stroke = colors;
                    lblPlaceholder.TextColor = colors;
                }
                lblPlaceholder.BackgroundColor = Colors.White;
                lblPlaceholder.FontSize = 12;
                lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);

                // A null command or a false CanExecute skips execution without error.
                if (IconButtonCommand != null && IconButtonCommand.CanExecute(sender))
                {
                    IconButtonCommand.Execute(sender);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()!.DeclaringType!.Name, MethodBase.GetCurrentMethod()!.Name, "");
            }

        }

        private void txtEntry_SelectionChanged(object sender, ComboBoxSelectionChangedEventArgs e)
        {
            try
            {
                // Only a RadComboBox sender is handled; anything else leaves styling and the event
                // untouched.
                if (sender is RadComboBox dropDown)
                {

                    // Subscribers receive null instead of an EventArgs instance and must read
                    // SelectedItem from this control.
                    ComboBoxSelectionChanged?.Invoke(this, null!);
                    var itemSource = dropDown.BindingContext;
                    // Uses the Black resource, so after a choice the border, label and icon turn
                    // dark rather than keeping the focus color.
                    if (Application.Current.Resources.TryGetValue("Black", out var value))
                    {
                        Color primaryColor = (Color)value;

                        borderEntry.Stroke = primaryColor;
                        lblPlaceholder.TextColor = primaryColor;
                        iconBtn.TextColor = primaryColor;
                    }
                    lblPlaceholder.BackgroundColor = Colors.White;
                    lblPlaceholder.FontSize = 12;
                    lblPlaceholder.TranslateTo(0, -20, 80, Easing.Linear);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod()!.DeclaringType!.Name, MethodBase.GetCurrentMethod()!.Name, "");
            }
        }

        /// <summary>
        /// Sizes the combo box content to the selected customer's name. The selected item must be a
        /// non-null CustomerGridProperty, or the cast or the name access throws. A default SKPaint
        /// measures the name and 20 is added as padding: a name measuring 80 gives a width request
        /// of 100. HorizontalOptions Start stops the content from stretching past that width.
        /// </summary>
        private void ComboWidth()
        {
            this.txtEntry.InvalidateMeasure();
            this.txtEntry.Content.HorizontalOptions = LayoutOptions.Start;
            var newSelectedValue = (CustomerGridProperty)this.txtEntry.SelectedItem;
            SKPaint skPaint = new SKPaint();
            float width = skPaint.MeasureText(newSelectedValue.CustomerName);
            {
                this.txtEntry.Content.WidthRequest = width + 20;
            }
        }
    }
}
