/*
 * Backs a popup where the logged-in user picks how often data syncs. The constructor runs on the
 * UI dispatcher. It fills the choice list and preselects the entry that matches the user's stored
 * UpdateFrequency. Only after that does it set IsSelectDrp, so the preselection neither saves nor
 * raises an alert. Later selection changes store the minutes on the user record, reset the app
 * timer and set an alert message.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.Services;
using BelraTro.ViewModels;
using BelraTro.Views;

namespace BelraTro.ViewModels;

public partial class SyncFrequencyPopupViewModel : BBaseViewModel
{
    [ObservableProperty]
    private ObservableCollection<FrequencyModel> items;
    [ObservableProperty]
    private FrequencyModel selectedFrequency;
    [ObservableProperty]
    private bool displayAlertFrequency;
    [ObservableProperty]
    private string namedValueFrequency;
    [ObservableProperty]
    private bool manualFrequency;
    [ObservableProperty]
    private string frequencyText;
    [ObservableProperty]
    private bool isDropDownClose;
    [ObservableProperty]
    private bool isSelectDrp;


    public SyncFrequencyPopupViewModel()
    {
        Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(() =>
        {
            // Actualvalue holds minutes, and 0 marks the manual "Update by buttons" choice.
            Items = new ObservableCollection<Models.FrequencyModel>
            { new Models.FrequencyModel("1 Minutes",1),
            new Models.FrequencyModel("2 Minutes",2),
            new Models.FrequencyModel("5 Minutes",5),
            new Models.FrequencyModel("10 Minutes",10),
            new Models.FrequencyModel("Update by buttons",0),
            };
            var user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
            if (user != null)
            {
                // A non-numeric or empty stored value leaves frequency at 0, which preselects the
                // manual entry.
                int.TryParse(user.UpdateFrequency, out var frequency);
                SelectedFrequency = Items.Where(x => x.Actualvalue == frequency).FirstOrDefault();
            }
            // Set last so that the change handler skips the constructor's own assignment of
            // SelectedFrequency.
            IsSelectDrp = true;
        });
    }
    partial void OnSelectedFrequencyChanged(FrequencyModel value)
    {
        string namedValue = "";
        try
        {
            if (IsSelectDrp)
            {
                int minutes = 0;
                // A null selection is treated as manual with 0 minutes.
                namedValue = "Update by buttons";
                if (value != null)
                {
                    minutes = value.Actualvalue;
                    namedValue = value.Name;
                }
                var user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
                if (user != null)
                {
                    user.UpdateFrequency = minutes.ToString();
                    MainDefinitions.UserDB.SaveItem(user);
                    // ResetTimer runs on every save, while FrequencyTimer is called only for a
                    // timed choice: for example, "5 Minutes" saves "5" and then calls it.
                    App.ResetTimer();
                    if (namedValue != "Update by buttons")
                    {
                        App.FrequencyTimer();
                    }
                }
                // The alert text is set even when no user record was found and nothing was saved.
                Microsoft.Maui.Controls.Application.Current.Dispatcher.Dispatch(async () =>
                {
                    if (namedValue == "Update by buttons")
                    {
                        NamedValueFrequency = "Frequency is set to Manual.";
                        DisplayAlertFrequency = true;
                    }
                    else
                    {
                        NamedValueFrequency = "Frequency set to " + namedValue + " .";
                        DisplayAlertFrequency = true;
                    }
                });

            }


        }
        catch (Exception ex)
        {
            // Errors are logged with this class and method name instead of being rethrown.
            AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
        }
    }

}
