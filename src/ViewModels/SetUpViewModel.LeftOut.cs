namespace BelraTro.ViewModels;

/// <summary>
/// Left out of the build: a command that SetUpViewModel.cs held, as it stood. OtherAppSettingPopUp is
/// found nowhere.
/// </summary>
public partial class SetUpViewModel
{
    // After TableSyncStatus:
    [RelayCommand]
    private async Task OtherAppSetting(object obj)
    {
        await Shell.Current.ShowPopupAsync(new OtherAppSettingPopUp());
    }
}
