// Stand-in for Telerik UI for .NET MAUI's RadScheduler, RadCalendar, RadDatePicker and RadTimePicker.
// The scheduler holds its appointments; TapAppointment raises AppointmentTapped with the appointment's
// occurrence and GetAppointmentStyle asks the AppointmentStyleSelector. The calendar holds a selected date
// not before MinDate and raises SelectionChanged when it changes. The pickers are MAUI pickers that also
// raise SelectionChanged when a date or time is picked.
using System.Collections;
using Telerik.Maui.Controls.Calendar;
using Telerik.Maui.Controls.Scheduler;

namespace Telerik.Maui.Controls.Scheduler
{
    public class Appointment
    {
        public string Subject { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool IsAllDay { get; set; }
    }

    public class Occurrence
    {
        internal Occurrence(Appointment appointment)
        {
            Appointment = appointment;
        }

        public Appointment Appointment { get; }
        public DateTime Start => Appointment.Start;
        /// <summary>
        /// Start and End are always the appointment's own, since this stub has no recurrence. In
        /// Telerik's scheduler, each occurrence of a recurring appointment has its own times.
        /// </summary>
        public DateTime End => Appointment.End;
    }

    /// <summary>What an appointment style selector is asked about.</summary>
    public class AppointmentNode
    {
        internal AppointmentNode(Occurrence occurrence)
        {
            Occurrence = occurrence;
        }

        public Occurrence Occurrence { get; }
    }

    public class TappedEventArgs<T> : EventArgs
    {
        internal TappedEventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}

namespace Telerik.Maui.Controls.Calendar
{
    public class CalendarSelectionChangedEventArgs : EventArgs
    {
        internal CalendarSelectionChangedEventArgs(DateTime? added)
        {
            AddedDates = added == null ? Array.Empty<DateTime>() : new[] { added.Value };
        }

        public IEnumerable<DateTime> AddedDates { get; }
    }
}

namespace Telerik.Maui.Controls
{
    /// <summary>
    /// Sets no Content, so appointments are held but not drawn, unlike Telerik's scheduler.
    /// </summary>
    public class RadScheduler : ContentView
    {
        public static readonly BindableProperty AppointmentsSourceProperty = Bindable.Create<RadScheduler, IEnumerable>(nameof(AppointmentsSource));

        public event EventHandler<TappedEventArgs<Occurrence>> AppointmentTapped;

        public IEnumerable AppointmentsSource
        {
            get => (IEnumerable)GetValue(AppointmentsSourceProperty);
            set => SetValue(AppointmentsSourceProperty, value);
        }

        public IStyleSelector AppointmentStyleSelector { get; set; }

        /// <summary>The time of day the view was last scrolled to.</summary>
        public TimeOnly FirstVisibleTime { get; private set; }

        /// <summary>
        /// Only records the time, as there is no view to scroll. Telerik's method brings that time
        /// into view.
        /// </summary>
        public void ScrollIntoView(TimeOnly time)
        {
            FirstVisibleTime = time;
        }

        public void TapAppointment(Appointment appointment)
        {
            AppointmentTapped?.Invoke(this, new TappedEventArgs<Occurrence>(new Occurrence(appointment)));
        }

        public Style GetAppointmentStyle(Appointment appointment)
        {
            return AppointmentStyleSelector?.SelectStyle(new AppointmentNode(new Occurrence(appointment)), this);
        }
    }

    public class RadCalendar : ContentView
    {
        public static readonly BindableProperty MinDateProperty = Bindable.Create<RadCalendar, DateTime>(nameof(MinDate), DateTime.MinValue);
        public static readonly BindableProperty SelectedDateProperty = Bindable.Create<RadCalendar, DateTime?>(nameof(SelectedDate), null, BindingMode.TwoWay,
            (b, o, n) => ((RadCalendar)b).SelectionChanged?.Invoke(b, new CalendarSelectionChangedEventArgs((DateTime?)n)),
            (b, v) => v == null || (DateTime)v >= ((RadCalendar)b).MinDate);

        public event EventHandler<CalendarSelectionChangedEventArgs> SelectionChanged;

        public DateTime MinDate
        {
            get => (DateTime)GetValue(MinDateProperty);
            set => SetValue(MinDateProperty, value);
        }

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }
    }

    public class RadDatePicker : DatePicker
    {
        public RadDatePicker()
        {
            DateSelected += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SelectionChanged;
    }

    public class RadTimePicker : TimePicker
    {
        public RadTimePicker()
        {
            TimeSelected += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler SelectionChanged;
    }
}
