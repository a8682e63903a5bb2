/*
 * Shows a modal alert through the current Shell and reports the outcome as a bool, logging any
 * exception and returning false rather than throwing.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;

namespace BelraTro
{
    public class DisplayAlert
    {
        ~DisplayAlert()
        {
        }

        public static async Task<bool> ShowAlertAsync(string title, string message, string confirm, string close = "")
        {
            try
            {
                // Blank or whitespace close text gives a one-button alert.
                if (!string.IsNullOrWhiteSpace(close))
                {
                    return await Shell.Current.DisplayAlert(title, message, confirm, close);
                }
                else
                {
                    await Shell.Current.DisplayAlert(title, message, confirm);
                    // A one-button alert offers no choice, so dismissing it counts as confirmed.
                    return true;
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name, "");
                // Callers cannot tell a failure from a cancel.
                return false;
            }
        }
    }
}
