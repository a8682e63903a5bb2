/*
 * A filter panel where checkboxes inside expandable property groups build a list of chips.
 * Checking a box adds a ChipsetModel that pairs the checked CustomFields with its group's Header
 * to SelectedItems and refreshes that group's count text; unchecking removes the pair. Apply
 * raises FiltersApplied and copies SelectedItems into SelectedItemsCache. Closing without an apply
 * unchecks the selected items, and ReconcileFilters then restores the copied selection if the
 * checkboxes changed since. The remove and clear methods only set CustomFields.IsChecked to false
 * and never edit SelectedItems themselves.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Maui.Core;
using BelraTro.ViewModels;

namespace BelraTro.CustomControls;

public partial class AdvanceFilter : Grid
{
    /// <summary>
    /// Set by every checkbox change and by Clear All, and reset by apply and by ReconcileFilters;
    /// while it is false, ReconcileFilters restores nothing.
    /// </summary>
    private bool isFilterCountChanged = false;
    /// <summary>
    /// Copy of SelectedItems taken at the last apply; it stays null until the first apply, so no
    /// restore can happen before then.
    /// </summary>
    public ObservableCollection<ChipsetModel> SelectedItemsCache;
    bool isChipSection = false;
    /// <summary>
    /// True after apply, false after Clear All or RemoveAllFilter; while false, closing unchecks
    /// every selected item.
    /// </summary>
    bool IsApplyFilter = false;
    /// <summary>
    /// Net count of check and uncheck events across all groups; the chip section hides when it
    /// returns to zero.
    /// </summary>
    int checkedCount = 0;
    /// <summary>
    /// Groups shown in the panel; each PropertyItems supplies the Header, AdvanceCustomInfoList,
    /// SelectedFilterCount, Openexpender and Expendrcolor used by the handlers below.
    /// </summary>
    public static readonly BindableProperty AdvanceCustomFieldListProperty =
	   BindableProperty.Create(
		   propertyName: nameof(AdvanceCustomFieldList),
		   returnType: typeof(ObservableCollection<PropertyItems>),
		   declaringType: typeof(AdvanceFilter),
		   defaultValue: new ObservableCollection<PropertyItems>(),
		   propertyChanged: OnAdvanceCustomFieldListChanged
		);

    public ObservableCollection<PropertyItems> AdvanceCustomFieldList
	{
		get => (ObservableCollection<PropertyItems>)GetValue(AdvanceCustomFieldListProperty);
		set => SetValue(AdvanceCustomFieldListProperty, value);
	}

    private static void OnAdvanceCustomFieldListChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var control = (AdvanceFilter)bindable;
	}

	public static readonly BindableProperty SelectedItemsProperty =
	   BindableProperty.Create(
		   propertyName: nameof(SelectedItems),
		   returnType: typeof(ObservableCollection<ChipsetModel>),
		   declaringType: typeof(AdvanceFilter),
		   defaultValue: new ObservableCollection<ChipsetModel>(),
		   propertyChanged: OnSelectedItemsChanged
		);

	public ObservableCollection<ChipsetModel> SelectedItems
	{
		get => (ObservableCollection<ChipsetModel>)GetValue(SelectedItemsProperty);
		set => SetValue(SelectedItemsProperty, value);
	}

	private static void OnSelectedItemsChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var control = (AdvanceFilter)bindable;
	}

	/// <summary>
	/// Raised by apply with the live SelectedItems collection, not with the cached copy.
	/// </summary>
	public event EventHandler<ObservableCollection<ChipsetModel>> FiltersApplied;

	public static readonly BindableProperty ApplyFilterCommandProperty =
	BindableProperty.Create(nameof(ApplyFilterCommand),
		typeof(ICommand),
		typeof(AdvanceFilter),
		null
		);

	public static readonly BindableProperty CancelCommandProperty =
	   BindableProperty.Create(nameof(CancelCommand),
		   typeof(ICommand),
		   typeof(AdvanceFilter),
		   null
		);

	public static readonly BindableProperty DeleteChipSelectionlCommandProperty =
	   BindableProperty.Create(nameof(DeleteChipSelectionlCommand),
		   typeof(ICommand),
		   typeof(AdvanceFilter),
		   null
		);

	public static readonly BindableProperty ClearAllCommandProperty =
	   BindableProperty.Create(nameof(ClearAllCommand),
		   typeof(ICommand),
		   typeof(AdvanceFilter),
		   null
		);

	public static readonly BindableProperty CloseFilterOffBtnCommandProperty =
	   BindableProperty.Create(nameof(CloseFilterOffBtnCommand),
		   typeof(ICommand),
		   typeof(AdvanceFilter),
		   null
		);

	public static readonly BindableProperty ApplyFilterBtnCommandProperty =
	   BindableProperty.Create(nameof(ApplyFilterBtnCommand),
		   typeof(ICommand),
		   typeof(AdvanceFilter),
		   null
		);
	double customInfoNameCount = 2;
	public AdvanceFilter()
    {
        InitializeComponent();
		// Bindings inside the chip section resolve against this control's own properties instead
		// of the inherited binding context.
		chipSection.BindingContext = this;
		// Gives each instance its own collection, because a bindable property's default value is a
		// single object created once.
		SelectedItems = new ObservableCollection<ChipsetModel>();
		chipSection.IsVisible = false;
		cLearAllBtn.TextColor = Color.FromHex("#000000");
	}

    /// <summary>
    /// Runs CancelCommand if it can execute, collapses the groups, unchecks the selection if
    /// nothing is applied, then restores the last applied selection.
    /// </summary>
    void closeBtn_Clicked(System.Object sender, System.EventArgs e)
    {
		if (CancelCommand != null && CancelCommand.CanExecute(null))
		{
			CancelCommand.Execute(null);
		}
		CollapseCustomFieldExpander();
	    if (!IsApplyFilter)
	    {
            // Loops over a copy so the loop still works if SelectedItems changes while items are
            // unchecked.
            foreach (var item in SelectedItems.ToList())
            {
				item.CustomFields.IsChecked = false;
			}
		}
		ReconcileFilters();
	}

	/// <summary>
	/// Example: apply with chips A,B caches [A,B]; checking C makes SelectedItems [A,B,C] and sets
	/// the flag; on close SequenceEqual fails, all three are unchecked, SelectedItems is refilled
	/// with A,B, and both are checked again. The comparison depends on order.
	/// </summary>
	public void ReconcileFilters()
	{
		 if(isFilterCountChanged)
		 {
            if(SelectedItemsCache !=null && !SelectedItems.SequenceEqual(SelectedItemsCache))
			 {
				SelectedItems.ToList().ForEach(item => item.CustomFields.IsChecked = false);

                SelectedItems.Clear();
                foreach (var chip in SelectedItemsCache)
	            {
		            SelectedItems.Add(chip);
	            }

			foreach (var chip in SelectedItems)
			{
				chip.CustomFields.IsChecked=true;
			}
			}
			  // Cleared even when the selection already matched the cache.
			  isFilterCountChanged = false;
			}
		 
		
	}

	void CheckBox_CheckedChanged(System.Object sender, Microsoft.Maui.Controls.CheckedChangedEventArgs e)
	{
		isFilterCountChanged = true;
		if (SelectedItems == null)
		{
			SelectedItems = new ObservableCollection<ChipsetModel>();
		}
		var element = (CheckBox)sender;
		var mod = element.BindingContext as CustomFields;
		// The owning group is read from the checkbox's grandparent, so this depends on how the
		// XAML nests the checkbox.
		var allList = (element.Parent.Parent as Element).BindingContext as PropertyItems;

		if (element.IsChecked)
		{
			if (mod != null && mod.IsChecked)
			{
				// The duplicate test uses both the field and the group header, so the same field
				// object can have one chip per group.
				if (!SelectedItems.Any(chipset => chipset.CustomFields == mod && chipset.Parent == allList.Header))
				{
					ChipsetModel spot = new ChipsetModel();
                    spot.Parent = allList.Header;
					spot.CustomFields = mod;
					SelectedItems.Add(spot);

				}
				{
					// The "(0)" format gives a group with 3 checked fields the text "(3)"; with
					// none checked, the text is empty.
					int checkedCount = allList.AdvanceCustomInfoList.Where(chipset => chipset.IsChecked).Count();
					if (checkedCount == 0)
					{
						allList.SelectedFilterCount = string.Empty;
					}
					else
					{
						allList.SelectedFilterCount = checkedCount.ToString("(0)");
					}
				}
			}
			// Counts the event even when mod is null or unchecked.
			checkedCount++;
			chipSection.IsVisible = true;
			cLearAllBtn.TextColor = Colors.Red;
			Application.Current.Resources.TryGetValue("Primary", out var color);
			 
			// Replaces the red assigned just above with the app's "Primary" resource color.
			cLearAllBtn.TextColor = (Color)color;

        }
        else if (!element.IsChecked)
        {
			checkedCount--;
			if (SelectedItems.Any(chipset => chipset.CustomFields == mod))
			{
				// Finds the chip for this field in this group and removes it from SelectedItems.
				var spot = SelectedItems.Where(chipset => chipset.CustomFields == mod && chipset.Parent == allList.Header).FirstOrDefault();
				SelectedItems.Remove(spot);
			}
			{
				int checkedCount = allList.AdvanceCustomInfoList.Where(chipset => chipset.IsChecked).Count();
				if (checkedCount == 0)
				{
					allList.SelectedFilterCount = string.Empty;
				}
				else
				{
					allList.SelectedFilterCount = checkedCount.ToString("(0)");
				}
			}
			// Uses the field counter, not the per-group local above; at zero it hides the chips
			// and turns Clear All black again.
			if (checkedCount == 0)
			{
				chipSection.IsVisible = false;
				cLearAllBtn.TextColor = Color.FromHex("#000000");
			}
        }
	}
	/// <summary>
	/// Closes every open group; the chip section is hidden only when no chips remain.
	/// </summary>
	public void CollapseCustomFieldExpander()
	{
		AdvanceCustomFieldList.Where(item => item.Openexpender).ToList().ForEach(item => item.Openexpender = false);
		if(chipSection.IsVisible && SelectedItems.Count() == 0)
			{
			chipSection.IsVisible= false;
			}

	}

	/// <summary>
	/// Sets chip visibility from the SelectedItems count alone.
	/// </summary>
	public void ChipSection()
	{
		if (SelectedItems.Count > 0)
		{
			chipSection.IsVisible = true;
		}
		else
		{
			chipSection.IsVisible = false;
		}
	}
	void deleteChipBtn_Clicked(System.Object sender, System.EventArgs e)
	{
		var mod = (sender as Button).BindingContext as ChipsetModel;
		RemoveAFilter(mod);
	}

	/// <summary>
	/// Dropping the chip from the cache stops a later ReconcileFilters from bringing it back.
	/// </summary>
	public void RemoveAFilter(ChipsetModel filterToRemove)
	{
		if (SelectedItemsCache != null)
			SelectedItemsCache.Remove(filterToRemove);
		filterToRemove.CustomFields.IsChecked = false;
	}

	/// <summary>
	/// Empties the cache without nulling it, so a later reconcile restores an empty selection; the
	/// expander collapse runs once per item.
	/// </summary>
	public void RemoveAllFilter()
	{
		if (SelectedItemsCache != null)
			SelectedItemsCache.Clear();
		foreach (var item in SelectedItems.ToList())
		{
			item.CustomFields.IsChecked = false;
			IsApplyFilter = false;
			CollapseCustomFieldExpander();
		}
	}

	public ICommand ApplyFilterCommand
	{
		get { return (ICommand)GetValue(ApplyFilterCommandProperty); }
		set { SetValue(ApplyFilterCommandProperty, value); }
	}

	public ICommand CancelCommand
	{
		get { return (ICommand)GetValue(CancelCommandProperty); }
		set { SetValue(CancelCommandProperty, value); }
	}

	public ICommand DeleteChipSelectionlCommand
	{
		get { return (ICommand)GetValue(DeleteChipSelectionlCommandProperty); }
		set { SetValue(DeleteChipSelectionlCommandProperty, value); }
	}

	public ICommand ClearAllCommand
	{
		get { return (ICommand)GetValue(ClearAllCommandProperty); }
		set { SetValue(ClearAllCommandProperty, value); }
	}

	public ICommand ApplyFilterBtnCommand
	{
		get { return (ICommand)GetValue(ApplyFilterBtnCommandProperty); }
		set { SetValue(ApplyFilterBtnCommandProperty, value); }
	}

	public ICommand CloseFilterOffBtnCommand
	{
		get { return (ICommand)GetValue(CloseFilterOffBtnCommandProperty); }
		set { SetValue(CloseFilterOffBtnCommandProperty, value); }
	}
	/// <summary>
	/// Taking a new collection makes the cache independent of later changes to SelectedItems.
	/// </summary>
	void applyBtn_Clicked(System.Object sender, System.EventArgs e)
	{
		isFilterCountChanged = false;
		FiltersApplied?.Invoke(this, SelectedItems);
        IsApplyFilter = true;
		SelectedItemsCache = new ObservableCollection<ChipsetModel>(SelectedItems);
	}

	/// <summary>
	/// Sets the flag so that closing without an apply restores the cached selection through
	/// ReconcileFilters.
	/// </summary>
	private void cLearAllBtn_Clicked(System.Object sender, System.EventArgs e)
    {
		isFilterCountChanged = true;
		foreach (var item in SelectedItems.ToList())
		{
			item.CustomFields.IsChecked = false;
			CollapseCustomFieldExpander();
		    IsApplyFilter = false;
		}
	}
	void closeFilter_Clicked(System.Object sender, System.EventArgs e)
	{
		if (CloseFilterOffBtnCommand != null && CloseFilterOffBtnCommand.CanExecute(null))
		{
			CloseFilterOffBtnCommand.Execute(null);
		}
	}

	/// <summary>
	/// Copies the expander state into Openexpender and tints the group with the "Primary" resource
	/// when open or the "PrimaryGray" resource when closed.
	/// </summary>
	void CustomFieldExpender_ExpandedChanged(System.Object sender, CommunityToolkit.Maui.Core.ExpandedChangedEventArgs e)
	{
		var item = (sender as CommunityToolkit.Maui.Views.Expander).BindingContext as PropertyItems;
		var isExpanded = (sender as CommunityToolkit.Maui.Views.Expander).IsExpanded;
		item.Openexpender = isExpanded;
		if (item.Openexpender)
		{
			Application.Current.Resources.TryGetValue("Primary", out var color);
			item.Expendrcolor = (Color)color;
		}
		else
		{
			Application.Current.Resources.TryGetValue("PrimaryGray", out var colr);
			item.Expendrcolor = (Color)colr;
		}
	}

	#region Expandercontrol on Custom Fields
    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
	{

	}
	#endregion

}
