/*
 * Shows the app version and the logged-in user's upper-cased client and program IDs, with the sync
 * and settings icons hidden.
 */
using BelraTro.CustomControls;

namespace BelraTro.Views;

public partial class AboutView : MasterContentPage
{
    public AboutView()
    {
        InitializeComponent();
        SyncIconVisibility = false;
        SettingIconVisibility = false;
        version.Text = MainLib.APPLICATION_VERSION;
        clientId.Text = Radius360XGlobal.GetLoginUser()?.ClientId?.ToUpper();
        // Takes the first program record whose loginusername matches; with no match, the label's
        // text is set to null.
        var pUserId = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName())
                                       .FirstOrDefault();
        programUserId.Text = pUserId?.ID?.ToUpper();
    }

}
