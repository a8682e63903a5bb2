using System.Collections.ObjectModel;
using System.Windows.Input;
using BelraTro.ViewModels;

namespace BelraTro.CustomControls;

/// <summary>
/// Represents a control that interacts after applying an advanced filter in the application.
/// Inherits from the Grid class and shows the applied filters as chips.
/// </summary>
public partial class AfterApplyAdvanceFilter : Grid
{
    /// <summary>
    /// BindableProperty for AdvanceFilterApplyList, which holds a collection of items to be rendered as chips in the UI.
    /// Uses one-way binding by default.
    /// </summary>
	public static readonly BindableProperty AdvanceFilterApplyListProperty = BindableProperty.Create(
		nameof(AdvanceFilterApplyList),
		typeof(ObservableCollection<ChipsetModel>),
		typeof(AfterApplyAdvanceFilter),
		new ObservableCollection<ChipsetModel>(),
		BindingMode.OneWay,
		propertyChanged: OnAdvanceCustomFieldListChanged);

    /// <summary>
    /// BindableProperty for the ClearAllCommand, which is an ICommand used to execute logic 
    /// when the "Clear All" action is triggered in the AfterAdvanceFilter control.
    /// Uses one-way binding by default.
    /// </summary>
	public static readonly BindableProperty ClearAllCommandProperty = BindableProperty.Create(
		nameof(ClearAllCommand),
		typeof(ICommand),
		typeof(AdvanceFilter),
		null,
		BindingMode.OneWay,
		propertyChanged: null);

    /// <summary>
    /// BindableProperty for the DeleteChipSelectionlCommand, which is an ICommand used to handle the 
    /// deletion of a selected item when the "Delete" action is triggered in the AfterAdvanceFilter control.
    /// Uses one-way binding by default.
    /// </summary>
	public static readonly BindableProperty DeleteChipSelectionlCommandProperty = BindableProperty.Create(
		nameof(DeleteChipSelectionlCommand),
		typeof(ICommand),
		typeof(AdvanceFilter),
		null,
		BindingMode.OneWay,
		propertyChanged: null);


    /// <summary>
    /// Initializes a new instance of the <see cref="AfterApplyAdvanceFilter"/> class.
    /// Sets the layout translation depending on device type.
    /// </summary>
	public AfterApplyAdvanceFilter()
	{
		InitializeComponent();
		// The XAML binds to AdvanceFilterApplyList on this control, so the bordered area must use
		// the control itself as its context rather than any inherited page view model.
		afterApplyFilter.BindingContext = this;

		// The placeholder label sits on the border line as a caption, and its margin differs per
		// idiom, so the upward shift differs too: 54 top margin minus 65 on phones, 0 top margin
		// minus 30 elsewhere.
		if (DeviceInfo.Idiom == DeviceIdiom.Phone)
		{
			// TranslateTo is not awaited; the constructor returns while the short animation runs.
			lblPlaceholder.TranslateTo(0, -65, 60, Easing.Linear);
		}
		else
		{
			lblPlaceholder.TranslateTo(0, -30, 150, Easing.Linear);
		}
	}

    /// <summary>
    /// Triggered when a the chips are cleared.
    /// </summary>
	public event EventHandler AfterApplyViewClearAllClicked;

    /// <summary>
    /// A collection of Advance Filter chips displayed in the view.
    /// </summary>
	public ObservableCollection<ChipsetModel> AdvanceFilterApplyList
	{
		get
		{
			return (ObservableCollection<ChipsetModel>)GetValue(AdvanceFilterApplyListProperty);
		}
		set
		{
			SetValue(AdvanceFilterApplyListProperty, value);
		}
	}

    /// <summary>
    /// A command triggered when all Advance Filter chips are cleared.
    /// </summary>
	public ICommand ClearAllCommand
	{
		get
		{
			return (ICommand)GetValue(ClearAllCommandProperty);
		}
		set
		{
			SetValue(ClearAllCommandProperty, value);
		}
	}

    /// <summary>
    /// A command triggered when a specific Advance Filter chip is deleted.
    /// </summary>
	public ICommand DeleteChipSelectionlCommand
	{
		get
		{
			return (ICommand)GetValue(DeleteChipSelectionlCommandProperty);
		}
		set
		{
			SetValue(DeleteChipSelectionlCommandProperty, value);
		}
	}

    /// <summary>
    /// Handles the Clear All button click, executes the ClearAllCommand if available,
    /// and raises the AfterApplyViewClearAllClicked event.
    /// </summary>
    /// <param name="sender">The source of the event, typically the button.</param>
    /// <param name="e">Event arguments containing event data.</param>
	private void clearAllBtn_Clicked(object sender, EventArgs e)
	{
		// Nothing happens when ClearAllCommand is unset or CanExecute is false:
		// AfterApplyViewClearAllClicked is not raised either, so listeners depend on the command
		// being bound.
		if (ClearAllCommand != null && ClearAllCommand.CanExecute(null))
		{
			// The event is raised before the command runs, so handlers still see the chips as they
			// were before clearing.
			AfterApplyViewClearAllClicked?.Invoke(this, e);
			ClearAllCommand.Execute(null);
		}
	}

    /// <summary>
    /// Triggered when a Advance Filter chip is requested to be removed.
    /// </summary>
	public event EventHandler<ChipsetModel> RemoveFilterClicked;

    /// <summary>
    /// Handles the individual chip delete action. Invokes the <see cref="RemoveFilterClicked"/> event
    /// with the selected <see cref="ChipsetModel"/> instance.
    /// </summary>
    /// <param name="sender">The delete button that was clicked.</param>
    /// <param name="e">The event arguments.</param>
	private void deletechipBtn_Clicked(object sender, EventArgs e)
	{
		// The button inherits the chip's BindingContext from the item template, so this is the
		// ChipsetModel for that chip; if the cast fails, handlers receive null.
		var filterValue = (sender as Button)?.BindingContext as ChipsetModel;
		// Only the event is raised here; DeleteChipSelectionlCommand is never executed by this
		// handler.
		RemoveFilterClicked?.Invoke(this, filterValue);
	}

    /// <summary>
    /// Callback method triggered when the AdvanceFilterApplyList property changes.
    /// </summary>
    /// <param name="bindable">The bindable object—typically the parent filter view.</param>
    /// <param name="oldValue">The previous collection value.</param>
    /// <param name="newValue">The new collection value bound to the chips.</param>
	private static void OnAdvanceCustomFieldListChanged(BindableObject bindable, object oldValue, object newValue)
	{
	}
}
