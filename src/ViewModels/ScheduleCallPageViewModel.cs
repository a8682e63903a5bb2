/*
 * Turns stored scheduled calls into one scheduler appointment per day they fall on, and drives the
 * form that adds, edits and deletes them. LoadScheduledCallPlans reads rows from FromDate's day on
 * and expands each one through its day or week rotation into CallAppointment objects that keep
 * their source row. ViewCallPlan maps a tapped occurrence back to its ScheduledCall, fills the
 * form and sets editingCallId. SaveScheduleCall and DeleteScheduleCall act on that id, each
 * needing a second press while its option flag is shown, then reset the form and reload with
 * lastSearchText. FromDate and the private toDate bound the expansion, and setting FromDate clears
 * toDate.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Helpers;
using BelraTro.Models;
using Telerik.Maui.Controls.Scheduler;

namespace BelraTro.ViewModels;

/// <summary>
/// View model of CallPlanView: the rep's scheduled calls as scheduler appointments, filtered by
/// customer and dates; adds, edits and deletes calls. "Day" repeats every RotationDay days, "Week"
/// every RotationWeek weeks on the flagged weekdays.
/// </summary>
public partial class ScheduleCallPageViewModel : BBaseViewModel
{
    /// <summary>
    /// The Interval values. ViewCallPlan, SaveScheduleCall and OnIntervalChanged compare Interval
    /// against these exact strings, so the view's choices must match them.
    /// </summary>
    const string DoesNotRepeat = "Does Not Repeat", RepeatDay = "Day", RepeatWeek = "Week";
    /// <summary>
    /// DayFormat is the month/day/year text of the form's date fields. StoredFormat is what
    /// SaveScheduleCall writes to FromDate/ToDate with the invariant culture, and it is the first
    /// format TryParseStored tries.
    /// </summary>
    const string DayFormat = "MM/dd/yyyy", StoredFormat = "yyyy-MM-dd HH:mm:ss";
    // How far ahead repeating calls are shown when the filter sets no end date.
    const int DefaultRangeDays = 90;

    /// <summary>
    /// Carries the row an occurrence came from, so ViewCallPlan can find the call behind a tapped
    /// appointment; every occurrence of one call shares the same row object.
    /// </summary>
    sealed class CallAppointment : Appointment
    {
        public CallPlanGridProperty Call { get; set; }
    }

    /// <summary>
    /// Never null after the constructor; empty means the plan shows every customer's calls.
    /// </summary>
    internal string customerId;
    /// <summary>
    /// Null while the form holds a new call. Save and Delete branch on it, and
    /// InitializeCustomersList keeps the current selection rather than the page customer while it
    /// is set.
    /// </summary>
    string editingCallId;
    /// <summary>
    /// Kept so the reloads after save and delete repeat the last search.
    /// </summary>
    string lastSearchText = "";
    /// <summary>
    /// Last day of the shown range; null means FromDate's day plus DefaultRangeDays.
    /// </summary>
    DateTime? toDate;

    [ObservableProperty]
    ObservableCollection<Appointment> appointments = new ObservableCollection<Appointment>();
    [ObservableProperty]
    ObservableCollection<CustomerGridProperty> customers = new ObservableCollection<CustomerGridProperty>();
    [ObservableProperty]
    CustomerGridProperty selectedCustomer;
    /// <summary>
    /// Seven entries, Index 0 = Sunday to 6 = Saturday, the same order as DayOfWeek and Flags;
    /// SaveScheduleCall reads IsSelected in Index order.
    /// </summary>
    [ObservableProperty]
    List<WeekDays> weekDaysList;
    [ObservableProperty]
    DateTime fromDate = DateTime.Now;
    [ObservableProperty]
    string filterStartDate;
    [ObservableProperty]
    string filterEndDate;
    [ObservableProperty]
    string selectedStartDate;
    [ObservableProperty]
    string selectedEndDate;
    [ObservableProperty]
    TimeSpan selectedStartTime;
    [ObservableProperty]
    TimeSpan selectedEndTime;
    /// <summary>
    /// Always one of DoesNotRepeat, RepeatDay or RepeatWeek; OnIntervalChanged updates the repeat
    /// controls whenever it changes.
    /// </summary>
    [ObservableProperty]
    string interval = DoesNotRepeat;
    /// <summary>
    /// Text from an entry; SaveScheduleCall requires a whole number of at least 1 when the call
    /// repeats.
    /// </summary>
    [ObservableProperty]
    string repeatNumber = "1";
    [ObservableProperty]
    bool isAllDay;
    [ObservableProperty]
    bool isScheduleTimeEnabled = true;
    [ObservableProperty]
    bool isVisibleScheduleCall;
    [ObservableProperty]
    bool isVisibleFilter;
    [ObservableProperty]
    bool isVisibleCalendar;
    [ObservableProperty]
    bool isVisibleTimePeriodCalendar;
    [ObservableProperty]
    bool isCalendarCoverVisible;
    [ObservableProperty]
    bool isVisibleFilterStartDateCalendar;
    [ObservableProperty]
    bool isVisibleFilterEndDateCalendar;
    [ObservableProperty]
    bool isStartDateVisible;
    [ObservableProperty]
    bool isEndDateVisible;
    [ObservableProperty]
    bool isEndDateEnable;
    [ObservableProperty]
    bool isVisibleWeekDaySelection;
    [ObservableProperty]
    bool isVisibleEndRepeatDate = true;
    [ObservableProperty]
    bool isVisibleRepeatNumEntry;
    [ObservableProperty]
    bool isViewClicked;
    [ObservableProperty]
    bool isDropDownClose;
    [ObservableProperty]
    bool isDropDownFilterClose;
    [ObservableProperty]
    bool isVisibleCoverOption;
    /// <summary>
    /// The save and delete option flags act as confirmation: the first press only shows them, and a
    /// press while they are shown writes. HideScheduleCall clears both.
    /// </summary>
    [ObservableProperty]
    bool isVisibleSaveOption;
    [ObservableProperty]
    bool isVisibleDeleteOption;

    /// <summary>
    /// A non-empty customerId limits the plan to that customer and preselects it for new calls.
    /// </summary>
    public ScheduleCallPageViewModel(string customerId)
    {
        // Null becomes empty, so later code needs only IsNullOrEmpty and plain equality against
        // row.CustomerId.
        this.customerId = customerId ?? "";
        SetDynamicProperty("CallPlan", "CallPlanGrid", "");
        // Only assigned when SetDynamicProperty left the list null.
        GridPropertyList ??= new List<MasterGridCustom>();
        // Customers is still the empty initial collection here, so SelectedCustomer comes out
        // null; InitializeCustomersList preselects later.
        InitialScheduleCallSetup();
    }

    /// <summary>
    /// Resets the schedule form to a new call today that does not repeat, starting at the next hour.
    /// </summary>
    public void InitialScheduleCallSetup()
    {
        editingCallId = null;
        // Finds nothing until the customer list is loaded.
        SelectedCustomer = string.IsNullOrEmpty(customerId) ? null : Customers?.FirstOrDefault(c => c.Id == customerId);
        SelectedStartDate = DateTime.Today.ToString(DayFormat);
        IsViewClicked = false;
        // Interval is set before the end date so OnIntervalChanged has already updated
        // IsEndDateEnable.
        Interval = DoesNotRepeat;
        SelectedEndDate = SelectedStartDate;
        RepeatNumber = "1";
        // Fresh objects on every reset, so ViewCallPlan's HandleItemSelection calls toggle from
        // their initial state. (DayOfWeek)0 is Sunday, giving "Sun", "Mon" and so on.
        WeekDaysList = Enumerable.Range(0, 7).Select(i => new WeekDays { Index = i, DayText = ((DayOfWeek)i).ToString().Substring(0, 3) }).ToList();
        IsAllDay = false;
        IsScheduleTimeEnabled = true;
        // The next whole hour, capped at 23: at 14:20 the start is 15:00 and the end 15:30; at
        // 23:10 the start is 23:00 and the end 23:30.
        SelectedStartTime = TimeSpan.FromHours(Math.Min(DateTime.Now.Hour + 1, 23));
        SelectedEndTime = SelectedStartTime.Add(TimeSpan.FromMinutes(30));
        IsStartDateVisible = false;
        IsEndDateVisible = false;
    }

    /// <summary>Loads the rep's active customers and preselects customerId (or the page's customer).</summary>
    public void InitializeCustomersList(string customerId)
    {
        try
        {
            // A passed id wins over the page's customer.
            var id = string.IsNullOrEmpty(customerId) ? this.customerId : customerId;
            // The current selection is remembered before Customers is replaced.
            var keep = SelectedCustomer?.Id;
            Customers = new ObservableCollection<CustomerGridProperty>(objRadius360XQuery.GetScheduleCallCustomers(0, int.MaxValue, "") ?? new List<CustomerGridProperty>());
            // For a new call with an id, that customer is selected. While editing, the previous
            // selection is found again in the new list. With neither, the selection is null.
            SelectedCustomer = Customers.FirstOrDefault(c => c.Id == (editingCallId == null && !string.IsNullOrEmpty(id) ? id : keep));
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Reads the calls that end on or after FromDate's day, with customer names containing searchText,
    /// and shows one appointment per occurrence up to the filter's end date.
    /// </summary>
    public void LoadScheduledCallPlans(string searchText)
    {
        try
        {
            lastSearchText = searchText ?? "";
            // Example: with no filter end date, the range runs from FromDate's day through the day
            // 90 days later, inclusive.
            var rangeStart = FromDate.Date;
            var rangeEnd = toDate ?? rangeStart.AddDays(DefaultRangeDays);
            var list = new List<Appointment>();
            var rows = objRadius360XQuery.GetScheduledCalls(0, 0, lastSearchText, rangeStart) ?? new List<CallPlanGridProperty>();
            // The page customer is applied here, in memory, on top of the query.
            foreach (var row in rows.Where(r => string.IsNullOrEmpty(customerId) || r.CustomerId == customerId))
            {
                // Rows whose FromDate doesn't parse are skipped.
                if (!TryParseStored(row.FromDate, out var start)) continue;
                // An unreadable ToDate makes the call a one-day call.
                if (!TryParseStored(row.ToDate, out var end)) end = start;
                var startTime = start.TimeOfDay;
                // An end time at or before the start gets 30 minutes: 09:00 to 09:00 shows as
                // 09:00 to 09:30.
                var endTime = end.TimeOfDay > startTime ? end.TimeOfDay : startTime.Add(TimeSpan.FromMinutes(30));
                // Matches what SaveScheduleCall writes for an all-day call: 00:00 through
                // 23:59:59.
                bool allDay = startTime == TimeSpan.Zero && endTime >= new TimeSpan(23, 59, 0);
                // A call counts as weekly if it has a week rotation or any weekday flag, the same
                // test ViewCallPlan uses.
                bool weekly = row.RotationWeek > 0 || Flags(row).Any(f => f);
                // A call that doesn't repeat shows only on its start day, even when its ToDate is
                // later.
                var last = row.RotationDay > 0 || weekly ? end.Date : start.Date;
                // Days run from the later of the start day and rangeStart to the earlier of last
                // and rangeEnd.
                for (var day = start.Date < rangeStart ? rangeStart : start.Date; day <= last && day <= rangeEnd; day = day.AddDays(1))
                {
                    // Weekly calls hit on a flagged weekday whose Sunday-based week is a multiple
                    // of RotationWeek weeks (at least 1) after the start's week. Example:
                    // RotationWeek 2, start on a Wednesday, only Mon flagged: next week's Monday
                    // misses, and the Monday after that hits.
                    bool hit;
                    // Counted from the call's start day, not from rangeStart, so the phase holds
                    // when the range begins mid-series: RotationDay 3 from a Monday hits Monday,
                    // Thursday, Sunday and so on.
                    if (row.RotationDay > 0) hit = (day - start.Date).Days % row.RotationDay == 0;
                    else if (weekly) hit = Flags(row)[(int)day.DayOfWeek] && (WeekStart(day) - WeekStart(start.Date)).Days / 7 % Math.Max(1, row.RotationWeek) == 0;
                    else hit = true;
                    if (hit)
                    {
                        list.Add(new CallAppointment { Call = row, Subject = row.CustomerName, Start = day + startTime, End = day + endTime, IsAllDay = allDay });
                    }
                }
            }
            // Sorted by start time, and a new collection is assigned so the property change
            // reaches the scheduler.
            Appointments = new ObservableCollection<Appointment>(list.OrderBy(a => a.Start));
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>
    /// Toggles a weekday. The page passes each day of the new and of the old selection, so a day that
    /// stays selected toggles twice and keeps its state.
    /// </summary>
    public void HandleItemSelection(WeekDays item)
    {
        if (item == null) return;
        // Each call flips the selection, so two calls leave it unchanged.
        item.IsSelected = !item.IsSelected;
        item.Background_Color = item.IsSelected ? Color.FromArgb("#0B73BA") : Colors.White;
        item.Text_Color = item.IsSelected ? Colors.White : Color.FromArgb("#0B73BA");
    }

    /// <summary>Opens the schedule form on the call behind a tapped appointment.</summary>
    public void ViewCallPlan(Occurrence occurrence)
    {
        try
        {
            // Only CallAppointment occurrences map back to a row.
            var row = (occurrence?.Appointment as CallAppointment)?.Call;
            if (row == null) return;
            // Re-read by ID, so the form shows the stored call, not the list row.
            var call = MainDefinitions.ScheduledCallDB.GetItem(row.ID);
            if (call == null || string.IsNullOrEmpty(call.ID)) return;
            // The reset clears editingCallId, so the id is set after it.
            InitialScheduleCallSetup();
            editingCallId = call.ID;
            // The result is ignored; an unreadable FromDate leaves start as default(DateTime).
            TryParseStored(call.FromDate, out var start);
            if (!TryParseStored(call.ToDate, out var end)) end = start;
            SelectedCustomer = Customers?.FirstOrDefault(c => c.Id == row.CustomerId);
            SelectedStartDate = start.ToString(DayFormat);
            // The same rules as LoadScheduledCallPlans; a day rotation wins over a week one.
            var interval = call.RotationDay > 0 ? RepeatDay : call.RotationWeek > 0 || Flags(call).Any(f => f) ? RepeatWeek : DoesNotRepeat;
            // After the reset Interval is DoesNotRepeat, so this is true exactly when the call
            // repeats.
            IsViewClicked = interval != Interval;
            Interval = interval;
            SelectedEndDate = end.ToString(DayFormat);
            // For a call that doesn't repeat, RotationWeek is 0, which becomes "1".
            RepeatNumber = Math.Max(1, interval == RepeatDay ? call.RotationDay : call.RotationWeek).ToString();
            var flags = Flags(call);
            // WeekDaysList is fresh after the reset, so each toggle selects a flagged day.
            foreach (var day in WeekDaysList.Where(d => flags[d.Index])) HandleItemSelection(day);
            // The same all-day test as LoadScheduledCallPlans.
            IsAllDay = start.TimeOfDay == TimeSpan.Zero && end.TimeOfDay >= new TimeSpan(23, 59, 0);
            IsScheduleTimeEnabled = !IsAllDay;
            SelectedStartTime = start.TimeOfDay;
            SelectedEndTime = end.TimeOfDay;
            IsVisibleScheduleCall = true;
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    [RelayCommand]
    void ShowScheduleCall()
    {
        IsVisibleBackdrop = false;
        // Opening a new call closes the filter and resets the form.
        HideFilter();
        InitialScheduleCallSetup();
        IsVisibleScheduleCall = true;
    }

    [RelayCommand]
    public void HideScheduleCall()
    {
        // editingCallId is left as it is; the reset that follows a save or delete clears it.
        IsVisibleScheduleCall = false;
        IsStartDateVisible = false;
        IsEndDateVisible = false;
        IsVisibleCoverOption = false;
        IsVisibleSaveOption = false;
        IsVisibleDeleteOption = false;
        IsCalendarCoverVisible = false;
        IsDropDownClose = false;
    }

    [RelayCommand]
    void ShowFilter()
    {
        IsVisibleBackdrop = false;
        // The filter opens on the current range; an empty To means the default range.
        FilterStartDate = FromDate.ToString(DayFormat);
        FilterEndDate = toDate?.ToString(DayFormat) ?? "";
        IsVisibleFilter = true;
        IsCalendarCoverVisible = true;
    }

    [RelayCommand]
    public void HideFilter()
    {
        IsVisibleFilter = false;
        IsVisibleFilterStartDateCalendar = false;
        IsVisibleFilterEndDateCalendar = false;
        IsCalendarCoverVisible = false;
        IsDropDownFilterClose = false;
    }

    /// <summary>Applies the From/To dates and the customer name in SearchBarText.</summary>
    [RelayCommand]
    async Task ApplyFilter()
    {
        // An empty From means today; an empty To leaves end unused and toDate null.
        var start = DateTime.Today;
        DateTime end = default;
        if (!string.IsNullOrWhiteSpace(FilterStartDate) && !TryParseDay(FilterStartDate, out start))
        {
            await DisplayAlert.ShowAlertAsync("Alert", "Please enter a valid From Date.", "Ok");
            return;
        }
        // With From left empty, To is checked against today.
        if (!string.IsNullOrWhiteSpace(FilterEndDate) && (!TryParseDay(FilterEndDate, out end) || end < start))
        {
            await DisplayAlert.ShowAlertAsync("Alert", "To Date must be a date on or after From Date.", "Ok");
            return;
        }
        // Setting FromDate clears the end of the range (see OnFromDateChanged), so it is set first.
        FromDate = start;
        // Set after FromDate, whose change handler would otherwise clear it.
        toDate = string.IsNullOrWhiteSpace(FilterEndDate) ? null : end;
        LoadScheduledCallPlans(SearchBarText);
        HideFilter();
    }

    [RelayCommand]
    void ShowFilterStartDate()
    {
        IsVisibleFilterStartDateCalendar = !IsVisibleFilterStartDateCalendar;
        IsCalendarCoverVisible = true;
    }

    [RelayCommand]
    void ShowFilterEndDate()
    {
        IsVisibleFilterEndDateCalendar = !IsVisibleFilterEndDateCalendar;
        IsCalendarCoverVisible = true;
    }

    [RelayCommand]
    void ShowStartDate()
    {
        IsStartDateVisible = !IsStartDateVisible;
    }

    [RelayCommand]
    void ShowEndDate()
    {
        // The end date calendar opens only when Interval repeats, since only then is
        // IsEndDateEnable true.
        IsEndDateVisible = IsEndDateEnable && !IsEndDateVisible;
    }

    /// <summary>
    /// Checks the form and writes the call (SyncPending = 1). Changing an existing call asks first,
    /// through the save option, because the change applies to all its occurrences.
    /// </summary>
    [RelayCommand]
    async Task SaveScheduleCall()
    {
        try
        {
            // Only the first failing check is shown.
            string error = null;
            int every = 0;
            // Sunday first; with no list, seven false flags.
            var flags = WeekDaysList?.OrderBy(d => d.Index).Select(d => d.IsSelected).ToArray() ?? new bool[7];
            bool hasStart = TryParseDay(SelectedStartDate, out var startDay);
            // For a call that doesn't repeat, TryParseDay is not run, so the end day stays the
            // start day.
            DateTime endDay = startDay;
            bool hasEnd = Interval == DoesNotRepeat || TryParseDay(SelectedEndDate, out endDay);
            var startTime = IsAllDay ? TimeSpan.Zero : SelectedStartTime;
            // All-day calls, and end times of a full day or more, end at 23:59:59.
            var endTime = IsAllDay || SelectedEndTime >= TimeSpan.FromDays(1) ? new TimeSpan(23, 59, 59) : SelectedEndTime;
            // The call is written against the customer's SalesRepCustomerRelationId, so a customer
            // without one is treated as no customer.
            if (SelectedCustomer == null || string.IsNullOrEmpty(SelectedCustomer.SalesRepCustomerRelationId)) error = "Please select customer.";
            else if (!hasStart) error = "Please select start date.";
            else if (!hasEnd) error = "Please select end date.";
            else if (endDay < startDay) error = "End date must be on or after the start date.";
            else if (Interval != DoesNotRepeat && (!int.TryParse(RepeatNumber, out every) || every < 1)) error = "Please enter a valid repeat number.";
            else if (Interval == RepeatWeek && !flags.Any(f => f)) error = "Please select at least one day.";
            else if (startTime < TimeSpan.Zero || endTime <= startTime) error = "End time must be after start time.";
            if (error != null)
            {
                await DisplayAlert.ShowAlertAsync("Alert", error, "Ok");
                return;
            }
            // A new call saves at once; an existing one first shows the save option and saves on
            // the next press.
            if (!string.IsNullOrEmpty(editingCallId) && !IsVisibleSaveOption)
            {
                IsVisibleCoverOption = true;
                IsVisibleSaveOption = true;
                return;
            }
            // An existing call is re-read and updated in place.
            var call = string.IsNullOrEmpty(editingCallId) ? new ScheduledCall() : MainDefinitions.ScheduledCallDB.GetItem(editingCallId);
            call.SalesRepCustomerRelationId = SelectedCustomer.SalesRepCustomerRelationId;
            // The invariant StoredFormat, so TryParseStored's exact parse reads it back.
            call.FromDate = (startDay.Date + startTime).ToString(StoredFormat, CultureInfo.InvariantCulture);
            call.ToDate = (endDay.Date + endTime).ToString(StoredFormat, CultureInfo.InvariantCulture);
            // every stays 0 when the call doesn't repeat, since RepeatNumber is parsed only for
            // repeating calls.
            call.RotationDay = Interval == RepeatDay ? every : 0;
            call.RotationWeek = Interval == RepeatWeek ? every : 0;
            bool weekly = Interval == RepeatWeek;
            // Day flags are kept only for weekly calls; otherwise they are zeroed so the weekly
            // test in LoadScheduledCallPlans stays false.
            call.Sun = weekly && flags[0] ? 1 : 0;
            call.Mon = weekly && flags[1] ? 1 : 0;
            call.Tue = weekly && flags[2] ? 1 : 0;
            call.Wed = weekly && flags[3] ? 1 : 0;
            call.Thu = weekly && flags[4] ? 1 : 0;
            call.Fri = weekly && flags[5] ? 1 : 0;
            call.Sat = weekly && flags[6] ? 1 : 0;
            call.IsActive = 1;
            call.IsDeleted = 0;
            call.SyncPending = 1;
            call.TimeModified = Radius360XGlobal.FormulateDate();
            call.ConvertDates();
            MainDefinitions.ScheduledCallDB.SaveItem(call);
            // Hiding clears the option flags, the reset clears editingCallId, and the reload
            // repeats the last search.
            HideScheduleCall();
            InitialScheduleCallSetup();
            LoadScheduledCallPlans(lastSearchText);
            await DisplayAlert.ShowAlertAsync("", "Scheduled call saved.", "OK");
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    /// <summary>Soft-deletes the open call (IsDeleted = 1, SyncPending = 1) after the delete option confirms it.</summary>
    [RelayCommand]
    async Task DeleteScheduleCall()
    {
        try
        {
            // Deleting needs a call that was opened from the plan.
            if (string.IsNullOrEmpty(editingCallId))
            {
                await DisplayAlert.ShowAlertAsync("Alert", "Please select a scheduled call to delete.", "Ok");
                return;
            }
            // The first press only shows the delete option; the next press deletes.
            if (!IsVisibleDeleteOption)
            {
                IsVisibleCoverOption = true;
                IsVisibleDeleteOption = true;
                return;
            }
            objRadius360XQuery.DeleteCustomerScheduleCall(editingCallId);
            HideScheduleCall();
            InitialScheduleCallSetup();
            LoadScheduledCallPlans(lastSearchText);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    partial void OnFromDateChanged(DateTime value)
    {
        // The page sets FromDate to now each time it appears, which also drops a filter's end date.
        toDate = null;
    }

    partial void OnIntervalChanged(string value)
    {
        // The weekday row is for Week only; the repeat number and end date apply to both Day and
        // Week.
        IsVisibleWeekDaySelection = value == RepeatWeek;
        IsVisibleRepeatNumEntry = value == RepeatWeek || value == RepeatDay;
        IsEndDateEnable = IsVisibleRepeatNumEntry;
        IsVisibleEndRepeatDate = true;
    }

    /// <summary>
    /// Sunday to Saturday, so Flags(c)[(int)day.DayOfWeek] is that weekday's flag.
    /// </summary>
    static bool[] Flags(ScheduledCall c)
    {
        return new[] { c.Sun, c.Mon, c.Tue, c.Wed, c.Thu, c.Fri, c.Sat }.Select(f => f != 0).ToArray();
    }

    static DateTime WeekStart(DateTime day)
    {
        // The Sunday on or before the day: a Wednesday goes back 3 days. Differences between two
        // such days are always whole weeks.
        return day.AddDays(-(int)day.DayOfWeek);
    }

    static bool TryParseDay(string text, out DateTime day)
    {
        // The exact month/day/year format, tried with the current culture first and then the
        // invariant one.
        return DateTime.TryParseExact(text?.Trim(), DayFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out day)
            || DateTime.TryParseExact(text?.Trim(), DayFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out day);
    }

    static bool TryParseStored(string text, out DateTime value)
    {
        // The exact stored format first, then a general invariant parse for stored text in other
        // shapes.
        return DateTime.TryParseExact(text, StoredFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out value)
            || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out value);
    }
}
