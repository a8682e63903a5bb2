/*
 * Code-behind for a MAUI page that shows scheduled call plans in a scheduler, with a form for
 * scheduling a call and a filter panel. The constructor makes one ScheduleCallPageViewModel that
 * serves as both the binding context and the state that every handler reads and writes. Most
 * handlers only flip that view model's visibility flags to open or close calendars, popups and
 * options. OnAppearing sets the date limits and loads customers and plans; OnDisappearing resets
 * the form and filter. The navigation query key "CustomerId" reaches the view model through the
 * CustomerId property.
 */
using System.Globalization;
using System.Reflection;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using BelraTro.CustomControls;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.ViewModels;
using static Microsoft.Maui.ApplicationModel.Permissions;
namespace BelraTro.Views;

[QueryProperty(nameof(CustomerId), "CustomerId")]
public partial class CallPlanView : MasterContentPage
{
	ScheduleCallPageViewModel vm;
	private string isCustomerInfo;
	DynamicGrid dynamicGrid;
	/// <summary>
	/// Length in milliseconds of both the backdrop fade and the toolbar slide.
	/// </summary>
	private uint duration = 100;
    /// <summary>
    /// Vertical offset the toolbar popup slides to when it opens: 20 on Android, 60 on every other
    /// platform.
    /// </summary>
    double openY = DeviceInfo.Platform == DevicePlatform.Android ? 20 : 60;
    private double lastPanY;
    public CallPlanView()
	{
		InitializeComponent();
        dynamicGrid = new DynamicGrid();
        // The same instance goes to the field and to BindingContext, so XAML bindings and these
        // handlers work on one shared state.
        BindingContext = vm = new ScheduleCallPageViewModel("");
        DataGridInit();
        // The end date starts out equal to the start date, as it does when the interval is neither
        // Week nor Day.
        EndDateTxt.Text = StartDateTxt.Text;
        var PopupWidth = Radius360XGlobal.PopupSize;
        // Sets the detail panel width: a phone gets the screen width minus 10, so a 1080-pixel
        // screen at density 2.75 gives 392.7 - 10 = 382.7; a tablet gets 360 and any other idiom
        // 348.
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
        {
            CallPlanDetail.WidthRequest = GetScreenWidth() - 10;
        }
        else if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
        {
            CallPlanDetail.WidthRequest = 360;
        }
        else
        {
            CallPlanDetail.WidthRequest = 348;
        }
        // Scrolls the scheduler to the start of the current hour, so at 14:37 it shows 14:00.
        int hour = DateTime.Now.Hour;
        TimeOnly start = new TimeOnly(hour, 0, 0);
        Scheduler.ScrollIntoView(start);
    }
    private void StartDateTxt_IconButtonClicked(object sender, EventArgs e)
    {

    }
    private void CustomerSelectionChanged(object sender, EventArgs e)
    {

    }
    List<object> selectedItems = new List<object>();

    /// <summary>
    /// IsVisibleBackdrop records whether the toolbar is open, so this button toggles it open or
    /// closed.
    /// </summary>
    private async void MoreButtons_Clicked(object sender, EventArgs e)
    {
        try
        {
            if (vm.IsVisibleBackdrop == false)
            {
                await OpenToolbar();
            }
            else
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// A tap on the backdrop closes the toolbar, but only while it is open.
    /// </summary>
    private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (vm.IsVisibleBackdrop)
            {
                await CloseToolbar();
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// The flag is set first so the backdrop is shown before it fades in. The fade and the slide
    /// then run together.
    /// </summary>
    async Task OpenToolbar()
    {
        try
        {
            vm.IsVisibleBackdrop = true;
            await Task.WhenAll(

                Backdrop.FadeTo(1, duration),
                ButtonsPopUp.TranslateTo(0, openY, duration, Easing.CubicIn)
            );
            // The backdrop takes taps only after both animations finish.
            Backdrop.InputTransparent = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// For each grid property, builds a template of two stacked labels: a bold title and a smaller,
    /// disabled detail line.
    /// </summary>
    private void DataGridInit()
    {
        try
        {
            foreach (MasterGridCustom property in vm.GridPropertyList)
            {
                new DataTemplate(() =>
                {
                    Thickness scheduleTagMargin = new Thickness(5, 0, 0, 0);

                    var TitleLbl = new Label
                    {
                        HeightRequest = 25,
                        VerticalTextAlignment = TextAlignment.Center,
                        TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#03568E"),
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 18,
                        Margin = scheduleTagMargin,
                        BindingContext = vm
                    };
                    // The binding path is the string held in DefaultText, resolved against the
                    // view model because the label's BindingContext is set to it directly.
                    TitleLbl.SetBinding(Label.TextProperty, property.DefaultText, BindingMode.OneWay);

                    var DynamicLbl = new Label
                    {
                        HeightRequest = 25,
                        FontSize = 12,
                        Margin = scheduleTagMargin,
                        IsEnabled = false,
                        TextColor = Microsoft.Maui.Graphics.Color.FromArgb("#03568E"),
                        VerticalTextAlignment = TextAlignment.Center,
                        BindingContext = vm
                    };
                    // The detail label binds to the path named by DynamicText in the same way.
                    DynamicLbl.SetBinding(Label.TextProperty, property.DynamicText, BindingMode.OneWay);

                    var content = new VerticalStackLayout
                    {
                        WidthRequest = 150,
                        BackgroundColor = Colors.Transparent,
                        HeightRequest = 50,
                        MinimumWidthRequest = 100,
                        Children =
    {
        TitleLbl, DynamicLbl
    }
                    };
                    return content;
                });
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            return;
        }
    }

    /// <summary>
    /// The backing field keeps the value exactly as received, null included, while the view model
    /// gets an empty string in place of null.
    /// </summary>
    public string CustomerId
    {
        get
        {
            return isCustomerInfo;
        }
        set
        {
            isCustomerInfo = value;
            vm.customerId = value ?? "";
            OnPropertyChanged(nameof(CustomerId));
        }
    }

    /// <summary>
    /// Dates before today are blocked on both calendars. The customer list and the scheduled plans
    /// are then loaded, and both dropdown flags are cleared.
    /// </summary>
    protected override void OnAppearing()
    {
        base.OnAppearing();
        var today = DateTime.Today;
        DateTime dateTime = new DateTime(today.Year, today.Month, today.Day);
        startDateCalender.MinDate = dateTime;
        endDateCalender.MinDate = dateTime; 
        vm.FromDate = System.DateTime.Now;
        vm.InitializeCustomersList("");
        vm.LoadScheduledCallPlans("");
        vm.IsDropDownFilterClose = false;
        vm.IsDropDownClose = false;
    }

    /// <summary>
    /// Hides and resets the schedule form and the filter, so the page starts clean the next time it
    /// appears.
    /// </summary>
    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        vm.HideScheduleCall();
        vm.InitialScheduleCallSetup();
        vm.HideFilter();
        vm.IsDropDownFilterClose = false;
        vm.IsDropDownClose = false;
    }

    /// <summary>
    /// Closes the save, delete and cover options together when any one of them is showing.
    /// </summary>
    public void SaveDeleteOption_Tapped(object sender, EventArgs e)
    {
        try
        {
            if (vm.IsVisibleDeleteOption == true || vm.IsVisibleSaveOption == true || vm.IsVisibleCoverOption == true)
            {
                vm.IsVisibleCoverOption = false;
                vm.IsVisibleDeleteOption = false;
                vm.IsVisibleSaveOption = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Week shows the weekday picker, the repeat count and an editable end date. Day shows the same
    /// without the weekday picker. Any other interval hides the repeat count, locks the end date
    /// and copies the start date into it.
    /// </summary>
    private void RadComboBox_SelectionChanged(object sender, Telerik.Maui.Controls.ComboBoxSelectionChangedEventArgs e)
    {
        try
        {
            if (vm.Interval.Equals("Week"))
            {
                vm.IsVisibleWeekDaySelection = true;
                vm.IsVisibleEndRepeatDate = true;
                vm.IsVisibleRepeatNumEntry = true;
                vm.IsEndDateEnable = true;
                if (!vm.IsViewClicked)
                {
                    // The end date is cleared only when the change did not come from opening an
                    // existing plan, so a viewed plan keeps its stored end date.
                    EndDateTxt.Text = "";
                    vm.SelectedEndDate = "";
                }
            }
            else if (vm.Interval.Equals("Day"))
            {
                vm.IsVisibleWeekDaySelection = false;
                vm.IsVisibleEndRepeatDate = true;
                vm.IsVisibleRepeatNumEntry = true;
                vm.IsEndDateEnable = true;
                if (!vm.IsViewClicked)
                {
                    EndDateTxt.Text = "";
                    vm.SelectedEndDate = "";
                }
            }
            else
            {
                vm.IsVisibleWeekDaySelection = false;
                vm.IsVisibleEndRepeatDate = true;
                vm.IsVisibleRepeatNumEntry = false;
                vm.IsEndDateEnable = false;
                EndDateTxt.Text = StartDateTxt.Text;
                vm.SelectedEndDate = StartDateTxt.Text;
            }
            // Cleared after one use, so later interval changes made by the user reset the end date
            // again.
            vm.IsViewClicked = false;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// A deselected date adds none, so First() throws and the text stays as it was. The "/" in the
    /// format is the current culture's date separator, so 15 March 2025 shows as 03/15/2025 only
    /// where that separator is "/".
    /// </summary>
    private void OnFilterStartDateSelectionChanged(object sender, Telerik.Maui.Controls.Calendar.CalendarSelectionChangedEventArgs e)
    {
        try
        {
            // A deselected date adds none, so First() throws and the text stays as it was.
            StartdateTxt.Text = e.AddedDates.First().ToString("MM/dd/yyyy");
            vm.IsVisibleFilterStartDateCalendar = false;
        }
        catch (Exception)
        {
        }
    }
    /// <summary>
    /// Same pattern for the filter's end date: set the text, then close its calendar.
    /// </summary>
    private void OnFilterEndDateSelectionChanged(object sender, Telerik.Maui.Controls.Calendar.CalendarSelectionChangedEventArgs e)
    {
        try
        {
            EnddateTxt.Text = e.AddedDates.First().ToString("MM/dd/yyyy");
            vm.IsVisibleFilterEndDateCalendar = false;
        }
        catch (Exception)
        {
        }
    }
    private void OnStartDateSelectionChanged(object sender, Telerik.Maui.Controls.Calendar.CalendarSelectionChangedEventArgs e)
    {
        try
        {
            StartDateTxt.Text = e.AddedDates.First().ToString("MM/dd/yyyy");
            vm.IsStartDateVisible = false;
            // Prevents picking an end date earlier than the chosen start date.
            endDateCalender.MinDate = e.AddedDates.First();
            // For a plan that does not repeat, the end date follows the start date. Only the view
            // model value changes here; EndDateTxt is left as it is.
            if (vm.Interval == "Does Not Repeat") vm.SelectedEndDate = e.AddedDates.First().ToString("MM/dd/yyyy");
        }
        catch (Exception)
        {
        }
    }

    private void OnEndDateSelectionChanged(object sender, Telerik.Maui.Controls.Calendar.CalendarSelectionChangedEventArgs e)
    {
        try
        {
            EndDateTxt.Text = e.AddedDates.First().ToString("MM/dd/yyyy"); vm.IsEndDateVisible = false;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Both the new and the previous selection go to HandleItemSelection, so an item in both lists
    /// is passed twice. Picking Tue with Mon already chosen passes Mon, Tue, Mon. Every item must
    /// be a WeekDays value, or the cast throws out of this handler.
    /// </summary>
    public void SelectedDaysEvent(System.Object sender, Microsoft.Maui.Controls.SelectionChangedEventArgs ex)
    {
        foreach (var item in ex.CurrentSelection) vm.HandleItemSelection((WeekDays)item);
        foreach (var item in ex.PreviousSelection) vm.HandleItemSelection((WeekDays)item);
    }

    /// <summary>
    /// A tapped appointment opens in view mode only while the schedule form is hidden; a tap with
    /// no occurrence is ignored.
    /// </summary>
    private void RadScheduler_AppointmentTapped(object sender, Telerik.Maui.Controls.Scheduler.TappedEventArgs<Telerik.Maui.Controls.Scheduler.Occurrence> e)
    {
        if (!vm.IsVisibleScheduleCall)
        {
            Telerik.Maui.Controls.Scheduler.Occurrence p = e.Data;
            if (p is not null)
            {
                vm.ViewCallPlan(p);
            }
        }
    }

    public void Cover_Tapped(object sender, EventArgs e)
    {
        try
        {
            // Any open calendar, filter, cover or option closes everything at once, and the two
            // dropdown flags are cleared along with them.
            if (vm.IsEndDateVisible == true || vm.IsStartDateVisible == true || vm.IsVisibleFilter == true || vm.IsVisibleTimePeriodCalendar == true || vm.IsVisibleFilterStartDateCalendar == true || vm.IsVisibleFilterEndDateCalendar == true || vm.IsVisibleCalendar == true || vm.IsCalendarCoverVisible || vm.IsVisibleDeleteOption == true || vm.IsVisibleSaveOption == true || vm.IsVisibleCoverOption == true)
            {
                vm.IsEndDateVisible = false;
                vm.IsStartDateVisible = false;
                vm.IsCalendarCoverVisible = false;
                vm.IsVisibleFilter = false;
                vm.IsVisibleCalendar = false;
                vm.IsVisibleCoverOption = false;
                vm.IsVisibleDeleteOption = false;
                vm.IsVisibleSaveOption = false;
                vm.IsVisibleTimePeriodCalendar = false;
                vm.IsVisibleFilterStartDateCalendar = false;
                vm.IsVisibleFilterEndDateCalendar = false;
                vm.IsDropDownFilterClose = false;
                vm.IsDropDownClose = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Reads the view model's IsAllDay rather than the event's value. Time fields are disabled for
    /// all-day calls.
    /// </summary>
    private void OnAllDayToggle(object sender, ToggledEventArgs e)
    {
        if (vm.IsAllDay == true)
        {
            vm.IsScheduleTimeEnabled = false;
        }
        else
        {
            vm.IsScheduleTimeEnabled = true;
        }
    }

    private void timeStartPicker_SelectionChanged(object sender, EventArgs e)
    {
        // When the start is at or after the end, the end moves to start plus 30 minutes, so start
        // 10:00 with end 09:45 gives an end of 10:30.
        if (TimeSpan.Compare(vm.SelectedStartTime, vm.SelectedEndTime) == 1 || TimeSpan.Compare(vm.SelectedStartTime, vm.SelectedEndTime) == 0)
        {
            vm.SelectedEndTime = vm.SelectedStartTime.Add(TimeSpan.FromMinutes(30));
        }
    }

    private void endTimePicker_SelectionChanged(object sender, EventArgs e)
    {
        // When the end is at or before the start, the start moves to end minus 30 minutes, so end
        // 09:00 with start 09:00 gives a start of 08:30.
        if (TimeSpan.Compare(vm.SelectedStartTime, vm.SelectedEndTime) == 1 || TimeSpan.Compare(vm.SelectedStartTime, vm.SelectedEndTime) == 0)
        {
            vm.SelectedStartTime = vm.SelectedEndTime.Subtract(TimeSpan.FromMinutes(30));
        }
    }

    /// <summary>
    /// Returns the main display width in device-independent units: the pixel width divided by the
    /// display density.
    /// </summary>
    private double GetScreenWidth()
    {
        var mainDisplayInfo = DeviceDisplay.Current.MainDisplayInfo;
        var density = mainDisplayInfo.Density;
        return mainDisplayInfo.Width / density;
    }
}
