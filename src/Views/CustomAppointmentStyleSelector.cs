/*
 * Chooses a scheduler appointment's style by comparing its occurrence start with the current time,
 * returning one of two styles assigned from outside through these properties.
 */
using System;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Telerik.Maui.Controls.Scheduler;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Telerik.Maui.Controls.Compatibility;

namespace BelraTro.Views;

public class CustomAppointmentStyleSelector(
) : Telerik.Maui.Controls.IStyleSelector
{
    /// <summary>
    /// SelectStyle returns this unchanged, so it is null until assigned.
    /// </summary>
    public Microsoft.Maui.Controls.Style PastAppointmentStyle { get; set; }
    public Microsoft.Maui.Controls.Style FutureAppointmentStyle { get; set; }

    public Microsoft.Maui.Controls.Style SelectStyle(object item, Microsoft.Maui.Controls.BindableObject bindable)
    {
        // Determine the style based on the appointment state (past or future)
        var appointment = item as AppointmentNode;
        // The comparison is strict and against local DateTime.Now, so an occurrence starting at
        // this exact moment or later gets the future style.
        if (appointment.Occurrence.Start < DateTime.Now)
        {
            return PastAppointmentStyle;
        }
        else
        {
            return FutureAppointmentStyle;
        }
    }
}
