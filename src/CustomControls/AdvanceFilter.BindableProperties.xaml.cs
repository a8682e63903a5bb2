/*
 * Holds the bindable state of the AdvanceFilter panel: two collections, the custom field rows and
 * the selected chips, plus six command slots that a page binds to. Every property here is TwoWay,
 * and each wrapper only calls GetValue or SetValue on its static BindableProperty, so bindings,
 * styles and code all share one stored value. Assigning a different collection runs that
 * property's change callback. Adding or removing items in the current collection does not run it,
 * because BindableProperty only reacts when the stored value itself changes. The command
 * properties start as null.
 */
using Microsoft.Maui.Controls;
using BelraTro.ViewModels;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BelraTro.CustomControls
{
	public partial class AdvanceFilter : Grid
    {
        // ObservableCollection for AdvanceCustomFieldList
        public static readonly BindableProperty AdvanceCustomFieldListProperty =
            BindableProperty.Create(
                nameof(AdvanceCustomFieldList),
                typeof(ObservableCollection<PropertyItems>),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnAdvanceCustomFieldListChanged,
                defaultValueCreator: bindable => new ObservableCollection<PropertyItems>());

        /// <summary>
        /// Unless a page binds its own collection, this returns a default list created separately
        /// for each AdvanceFilter instance, so items added through one unbound panel stay in that
        /// panel.
        /// </summary>
        public ObservableCollection<PropertyItems> AdvanceCustomFieldList
        {
            get => (ObservableCollection<PropertyItems>)GetValue(AdvanceCustomFieldListProperty);
            // Assigning a different instance calls OnAdvanceCustomFieldListChanged with the old
            // and new values, and TwoWay mode pushes the new reference back to a bound source.
            // Assigning the same instance again changes nothing, so no callback runs.
            set => SetValue(AdvanceCustomFieldListProperty, value);
        }

        // ObservableCollection for SelectedItems
        public static readonly BindableProperty SelectedItemsProperty =
            BindableProperty.Create(
                nameof(SelectedItems),
                typeof(ObservableCollection<ChipsetModel>),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay,
                propertyChanged: OnSelectedItemsChanged,
                defaultValueCreator: bindable => new ObservableCollection<ChipsetModel>());

        public ObservableCollection<ChipsetModel> SelectedItems
        {
            // Like the field list, this getter falls back to a default chip collection created for
            // each unbound instance.
            get => (ObservableCollection<ChipsetModel>)GetValue(SelectedItemsProperty);
            // The default creator only runs while no value has been set. After an explicit null is
            // assigned, this getter returns null rather than a fresh collection.
            set => SetValue(SelectedItemsProperty, value);
        }

        // ICommand for ApplyFilterCommand
        public static readonly BindableProperty ApplyFilterCommandProperty =
            BindableProperty.Create(
                nameof(ApplyFilterCommand),
                typeof(ICommand),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay);

        public new ICommand ApplyFilterCommand
        {
            // Stays null until a page binds or assigns a command, so anything invoking it has to
            // handle a null value first.
            get => (ICommand)GetValue(ApplyFilterCommandProperty);
            set => SetValue(ApplyFilterCommandProperty, value);
        }

        // ICommand for CancelCommand
        public static readonly BindableProperty CancelCommandProperty =
            BindableProperty.Create(
                nameof(CancelCommand),
                typeof(ICommand),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay);

        public new ICommand CancelCommand
        {
            // Like the other command properties this has no default, so reading it on an unbound
            // panel gives null.
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        // ICommand for DeleteChipSelectionlCommand
        public static readonly BindableProperty DeleteChipSelectionlCommandProperty =
            BindableProperty.Create(
                nameof(DeleteChipSelectionlCommand),
                typeof(ICommand),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay);

        public ICommand DeleteChipSelectionlCommand
        {
            // The property name is spelled as it stands, and XAML bindings must use that exact
            // spelling to reach this property.
            get => (ICommand)GetValue(DeleteChipSelectionlCommandProperty);
            set => SetValue(DeleteChipSelectionlCommandProperty, value);
        }

        // ICommand for ClearAllCommand
        public static readonly BindableProperty ClearAllCommandProperty =
            BindableProperty.Create(
                nameof(ClearAllCommand),
                typeof(ICommand),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay);

        public ICommand ClearAllCommand
        {
            get => (ICommand)GetValue(ClearAllCommandProperty);
            set => SetValue(ClearAllCommandProperty, value);
        }

        /// <summary>
        /// TwoWay on a command property means a command assigned in code is also written back to
        /// the bound source, the same as for the commands above.
        /// </summary>
        public static readonly BindableProperty CloseFilterOffBtnCommandProperty =
            BindableProperty.Create(
                nameof(CloseFilterOffBtnCommand),
                typeof(ICommand),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay);

        public ICommand CloseFilterOffBtnCommand
        {
            get => (ICommand)GetValue(CloseFilterOffBtnCommandProperty);
            set => SetValue(CloseFilterOffBtnCommandProperty, value);
        }

        /// <summary>
        /// Stored separately from ApplyFilterCommand, so the two can hold different commands.
        /// Nothing here links one to the other.
        /// </summary>
        public static readonly BindableProperty ApplyFilterBtnCommandProperty =
            BindableProperty.Create(
                nameof(ApplyFilterBtnCommand),
                typeof(ICommand),
                typeof(AdvanceFilter),
                null,
                BindingMode.TwoWay);

        public ICommand ApplyFilterBtnCommand
        {
            get => (ICommand)GetValue(ApplyFilterBtnCommandProperty);
            // Setting null clears the stored command, and with TwoWay mode that null also flows
            // back to the bound source.
            set => SetValue(ApplyFilterBtnCommandProperty, value);
        }
    }
}
