/*
 * A shared base page that fills in the common header: the company logo, back and hamburger
 * buttons, a sync trigger, a settings entry and popup sizes for the current window size. The logo
 * image is picked per device idiom from named template parts, and a demo login gets a fixed image
 * with IsNotDemoUser cleared. Messenger handlers are always unregistered before they are
 * registered again, so each recipient string keeps one handler. OnAppearing and OnDisappearing are
 * paired: the first attaches the resize handler and re-arms the logo handler, and the second
 * detaches both and shows BlankView. A sync sets IsActivityInProgres, which mirrors into
 * Radius360XGlobal.IsLoading, and UpdateCallback clears it on the UI thread.
 */
using BelraTro;using BelraTro.Generics;using BelraTro.Helpers;using BelraTro.PopUpPages;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Maui.Layouts;
using CommunityToolkit.Maui.Behaviors;
using View = Microsoft.Maui.Controls.View;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Messaging;
namespace BelraTro.CustomControls;

public partial class MasterContentPage : ContentPage
{
    /// <summary>
    /// Supplies the base folder that the CompanyLogo path is built under.
    /// </summary>
    NativeService n = new NativeService();
    string syncCount="0";
    bool isnotDemoUser=true;
    Radius360Query objRadius360Query;

    /// <summary>
    /// Set while the profile popup is open or settings navigation has started; cleared after the
    /// popup closes and on every OnAppearing.
    /// </summary>
    public bool isSettingClicked=false;
    public MasterContentPage()
    {
        try
        {
            InitializeComponent();

            // The "DEMO" login never looks for a downloaded logo and never waits for one.
            if (!Radius360XGlobal.GetLoginUserName().Equals("DEMO"))
            {
                // Only the client folder's existence is checked here, not the RoundedLogo.png file
                // inside it.
                if (Directory.Exists(Path.Combine(Path.Combine(n.GetPath(), "CompanyLogo"), MainLib.GetLoggedInClientId().ToUpper())))
                {
                    LoadCompanyLogo();
                }

                // The string literal is passed as the recipient object, so unregistering first
                // prevents a second registration for the same recipient and message type, which
                // WeakReferenceMessenger rejects with an exception.
                WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
                WeakReferenceMessenger.Default.Register<string>("CompanyLogoDownloadSuccessfull", (m, e) =>
                {
                  
                LoadCompanyLogo();

                // The handler removes itself after its first run, making the logo reload a
                // one-shot until OnAppearing registers it again.
                WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");

            });
            }
            else
            {

                if (DeviceInfo.Idiom == DeviceIdiom.Desktop)
                {
                    // If a template part is not found, the cast gives null and the next line
                    // throws into the catch, which logs it and skips the remaining constructor
                    // steps.
                    var brd = (Image)GetTemplateChild("companyLogoImageViewDesktop");
                    brd.Source = "demoimg.png";
                }
                else if (DeviceInfo.Idiom == DeviceIdiom.Phone)
                {
                    var img = (Image)GetTemplateChild("companyLogoImageViewPhone");
                    img.Source = "demoimg.png";
                }
                else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
                {
                    var img = (Image)GetTemplateChild("companyLogoImageViewTablet");
                    img.Source = "demoimg.png";
                }
                // Turning IsNotDemoUser off raises OnPropertyChanged, so anything bound to it
                // updates.
                IsNotDemoUser = false;
            }
            if (DeviceInfo.Idiom == DeviceIdiom.Phone)
            {
                // Phone pages start with the settings icon hidden; other idioms keep the default
                // of true.
                SettingIconVisibility = false;
            }
                
            WeakReferenceMessenger.Default.Unregister<string>("InterNetSlow");
            WeakReferenceMessenger.Default.Register<string>("InterNetSlow", (m, e) =>
            {
                // The activity indicator is cleared only when a load is marked as running, so this
                // message has no effect when the page is idle.
                if (Radius360XGlobal.IsLoading)
                {
                    IsActivityInProgres = false;
                }
            });

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, "MasterContentPage", "Constructor", "");
        }
    }

    /// <summary>
    /// Points the idiom's logo image at
    /// &lt;GetPath()&gt;/CompanyLogo/&lt;CLIENTID&gt;/RoundedLogo.png; for client id "abc" the
    /// folder is CompanyLogo/ABC. Idioms other than desktop, phone and tablet leave every logo
    /// unchanged.
    /// </summary>
    public void LoadCompanyLogo()
    {
        // Upper-casing the client id keeps this path identical to the one the constructor checks.
        string imgPath = Path.Combine(Path.Combine(n.GetPath(), "CompanyLogo"), MainLib.GetLoggedInClientId().ToUpper());

        if (DeviceInfo.Idiom == DeviceIdiom.Desktop)
        {
            var brd = (Image)GetTemplateChild("companyLogoImageViewDesktop");
            brd.Source =Path.Combine(imgPath, "RoundedLogo.png");
        }
        else if (DeviceInfo.Idiom == DeviceIdiom.Phone)
        {
            var img = (Image)GetTemplateChild("companyLogoImageViewPhone");
            img.Source = Path.Combine(imgPath, "RoundedLogo.png");
        }
        else if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
        {
            var img = (Image)GetTemplateChild("companyLogoImageViewTablet");
            img.Source = Path.Combine(imgPath, "RoundedLogo.png");
        }
    }
 
    protected override void OnAppearing()
    {
        base.OnAppearing();
        try
        {
            // BlankView is shown while the page is away (see OnDisappearing) and hidden again
            // here.
            var brd = (Border)GetTemplateChild("BlankView");
            brd.IsVisible = false;
            isSettingClicked = false;
            if (!Radius360XGlobal.GetLoginUserName().Equals("DEMO"))
            {
                // Re-registers the one-shot logo handler, because OnDisappearing removes it and it
                // may already have removed itself.
                WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
                WeakReferenceMessenger.Default.Register<string>("CompanyLogoDownloadSuccessfull", (m, e) =>
                {
                    LoadCompanyLogo();
                    WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
                });
            }
            // Attached on each appearance and detached in OnDisappearing, so the handler is never
            // attached twice.
            this.SizeChanged += ContentPage_SizeChanged;

            // Two or more stack entries mean there is somewhere to go back to. A count of 0
            // matches neither branch and leaves both buttons as they were.
            int count = Shell.Current.Navigation.NavigationStack.Count();
            var phoneDevice = (Button)GetTemplateChild("HamburgerBtn");
            var backBtn = (Button)GetTemplateChild("BackBtn");
            if (count >= 2)
            {
                // The hamburger button is toggled only on Android and iOS; on other platforms its
                // visibility is left alone.
                if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    phoneDevice.IsVisible = false;
                }
                backBtn.IsVisible = true;
            }
            else if (count == 1)
            {
                if (DeviceInfo.Platform == DevicePlatform.Android || DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    phoneDevice.IsVisible = true;
                }
                backBtn.IsVisible = false;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Unlike OnAppearing, this has no try/catch, so a missing BlankView part throws out of the
        // override.
        var brd = (Border)GetTemplateChild("BlankView");
        brd.IsVisible = true;

        WeakReferenceMessenger.Default.Unregister<string>("CompanyLogoDownloadSuccessfull");
        this.SizeChanged -= ContentPage_SizeChanged;
    }

    public string SyncCount
    {
        // Starts at "0" and is a plain property that raises OnPropertyChanged, not a bindable
        // property.
        get => syncCount;
        set
        {
            syncCount = value;
            OnPropertyChanged(nameof(SyncCount));
        }
    }
    public bool IsNotDemoUser
    {
        get => isnotDemoUser;
        set
        {
            isnotDemoUser = value;
            OnPropertyChanged(nameof(IsNotDemoUser));
        }
    }
    double pageTitleWidth;
    public double PageTitleWidth
    {
        get => pageTitleWidth;
        set
        {
            pageTitleWidth = value;
            OnPropertyChanged(nameof(PageTitleWidth));
        }
    }

    LineBreakMode pageTitles;
    public LineBreakMode PageTitles
    {
        get => pageTitles;
        set
        {
            pageTitles = value;
            OnPropertyChanged(nameof(PageTitles));
        }
    }
    public static readonly BindableProperty IsActivityInProgresProperty = BindableProperty.Create("IsActivityInProgres", typeof(bool), typeof(MasterContentPage), false, BindingMode.TwoWay);
    /// <summary>
    /// Also acts as the writer of the global loading flag, which the messenger handlers read.
    /// </summary>
    public bool IsActivityInProgres
    {
        get { return (bool)GetValue(IsActivityInProgresProperty); }
        set
        {
            // Radius360XGlobal.IsLoading follows only when this CLR setter runs; a value applied
            // through a binding or SetValue goes straight to the bindable property and leaves the
            // global flag unchanged.
            SetValue(IsActivityInProgresProperty, value);
            if (value == true)
            {
                Radius360XGlobal.IsLoading = true;
            }
            else
                Radius360XGlobal.IsLoading = false;
        }
    }
    public static readonly BindableProperty IsVisiblePendingSyncCountProperty = BindableProperty.Create("IsVisiblePendingSyncCount", typeof(bool), typeof(MasterContentPage), true, BindingMode.TwoWay);
    public bool IsVisiblePendingSyncCount
    {
        get { return (bool)GetValue(IsVisiblePendingSyncCountProperty); }
        set { SetValue(IsVisiblePendingSyncCountProperty, value); }
    }
    /// <summary>
    /// Defaults to green and can only be changed from code, since it is not a bindable property.
    /// </summary>
    Color syncStatusColorCode= Colors.Green;
    public Color SyncStatusColorCode
    {
        get => syncStatusColorCode;
        set
        {
            syncStatusColorCode = value;
            OnPropertyChanged(nameof(SyncStatusColorCode));
        }
    }
    public static readonly BindableProperty PageTitleProperty = BindableProperty.Create("PageTitle", typeof(string), typeof(MasterContentPage), "", BindingMode.TwoWay);
    public string PageTitle
    {
        get { return (string)GetValue(PageTitleProperty); }
        set { SetValue(PageTitleProperty, value); }
    }
    /// <summary>
    /// The bindable name comes from nameof(SettingIconVisibility), so XAML binds it as
    /// "SettingIconVisibility" even though the field is named SettingVisibilityProperty.
    /// </summary>
    public static readonly BindableProperty SettingVisibilityProperty = BindableProperty.Create(nameof(SettingIconVisibility), typeof(bool), typeof(MasterContentPage), true, BindingMode.TwoWay);
    public bool SettingIconVisibility
    {
        get { return (bool)GetValue(SettingVisibilityProperty); }
        set { SetValue(SettingVisibilityProperty, value); }
    }
    public static readonly BindableProperty SyncIconVisibilityProperty = BindableProperty.Create(nameof(SyncIconVisibility), typeof(bool), typeof(MasterContentPage), true, BindingMode.TwoWay);
    public bool SyncIconVisibility
    {
        get { return (bool)GetValue(SyncIconVisibilityProperty); }
        set { SetValue(SyncIconVisibilityProperty, value); }
    }
    public static readonly BindableProperty SearchVisibilityProperty = BindableProperty.Create(nameof(IsSearchVisible), typeof(bool), typeof(MasterContentPage), true, BindingMode.TwoWay);
    public bool IsSearchVisible
    {
        get { return (bool)GetValue(SearchVisibilityProperty); }
        set { SetValue(SearchVisibilityProperty, value); }
    }
    /// <summary>
    /// Set by the hosting page; Update_Clicked runs it after starting the sync.
    /// </summary>
    public static readonly BindableProperty UpdateCommandProperty = BindableProperty.Create("UpdateCommand", typeof(ICommand), typeof(MasterContentPage), null, BindingMode.TwoWay);
    public ICommand UpdateCommand
    {
        get
        {
            return (ICommand)GetValue(UpdateCommandProperty);
        }
        set
        {
            SetValue(UpdateCommandProperty, value);
        }
    }

    public async void MasterTapGestureRecognizer_Tapped(Object sender, EventArgs e)
    {
        try
        {
            isSettingClicked = true;
            // The flag stays true while the popup is open. If the await throws, it stays true
            // until the next OnAppearing resets it.
            await Shell.Current.ShowPopupAsync(new CustomerProfilePopUp());

            isSettingClicked = false;
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    public async void Update_Clicked(Object sender,EventArgs e)
    {
        try
        {
            // The sync starts first; the page's own command then runs only if it is set and
            // CanExecute(null) returns true.
            UpdateSync();

            if (UpdateCommand != null && UpdateCommand.CanExecute(null))
            {
                // IsDataSaveAlert is raised before the command runs, just as the hamburger and
                // settings handlers raise it before leaving the page.
                Radius360XGlobal.IsDataSaveAlert = true;
                UpdateCommand.Execute(null);
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    public void HamburgerMenu_Clicked(Object sender, EventArgs e)
    {
        Radius360XGlobal.IsDataSaveAlert = true;
        Shell.Current.FlyoutIsPresented = true;
    }

    public async void Setting_Clicked(Object sender, EventArgs e)
    {
        try
        {
            // isSettingClicked is not cleared after navigating; the next OnAppearing resets it.
            isSettingClicked = true;
            Radius360XGlobal.IsDataSaveAlert = true;
            var ctrl = ((View)sender).Parent;
            var parentControl = ((BindableObject)ctrl).BindingContext;
            // A relative Shell route, so SetUpView is pushed onto the current navigation stack.
            await Shell.Current.GoToAsync("SetUpView");

        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Passed to SyncAll as its completion callback. It may run off the UI thread, so the indicator
    /// reset and App.ResetTimer(null) are dispatched.
    /// </summary>
    private void UpdateCallback(string msg, Object data)
    {
        Application.Current.Dispatcher.Dispatch(() =>
        {
            IsActivityInProgres = false;
            App.ResetTimer(null);

        });
    }

    public void UpdateSync()
    {
        try
        {
            // The connection check comes first, so a demo user who is online still syncs, and the
            // demo toast only appears when offline.
            if(Radius360XGlobal.IsConnection())
            {
                // Dispatching lets UpdateSync be called from any thread; the indicator turns on
                // when the dispatcher runs the action.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    IsActivityInProgres = true;
                });
                // Each sync replaces the StuckNet handler, leaving one registration that clears
                // the indicator only while a load is flagged.
                WeakReferenceMessenger.Default.Unregister<string>("StuckNet");
                WeakReferenceMessenger.Default.Register<string>("StuckNet", (m, e) =>
                {
                if (Radius360XGlobal.IsLoading)
                {
                    IsActivityInProgres = false;
                }
            });
                // Sync runs through UpdateDataCommon; the page learns it is done only through
                // UpdateCallback.
                UpdateDataCommon.SyncAll(UpdateCallback, null);
            }
            else if(Radius360XGlobal.IsDemoUser)
            {
                Radius360XGlobal.ShowToast("Not Allow with demo user");
            }
            else
            {
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Last known page size, both starting at 0, used to find how much the size changed between
    /// events.
    /// </summary>
    double wid, height;
    double widt = 1126;
    void ContentPage_SizeChanged(object sender, System.EventArgs e)
    {
        try
        {
            DeviceIdiom lDevice = DeviceInfo.Current.Idiom;
            // Positive when the page shrank. On the first event wid is 0, so the difference is the
            // negative of the new width.
            double widthdifference=wid-this.Width;
            double heightdifference=height-this.Height;
            // Five percent of the change. Shrinking from 1000 to 900 gives 100 * 5 / 100 = 5, and
            // in the 701–1200 band PopupSize width becomes 900 - 50 - 5 = 845. A first event at
            // 900 gives -45, so the width becomes 895.
            double widthdiffpercentage=(widthdifference*5)/100;
            double heightdiffpercentage=(heightdifference*5)/100;
            wid=this.Width;
            height=this.Height;
            // CardViewSize is set to the full page size whatever branch follows.
            Radius360XGlobal.CardViewSize = new Size(this.Width, this.Height);
            DisplayOrientation orientation = DeviceDisplay.Current.MainDisplayInfo.Orientation;
            // The desktop bands are checked as 701–1200, then 500–700, then 1201–2500. Widths
            // outside them, including fractional gaps such as 700.5, fall to the last branch.
            if (lDevice == DeviceIdiom.Desktop &&(this.Width >= 701 && this.Width <= 1200))
            {
                // Only this band also subtracts the height change percentage; the other desktop
                // bands adjust the width alone.
                Radius360XGlobal.PopupSize = new Size(this.Width - 50-widthdiffpercentage, this.Height - 50-heightdiffpercentage);
                Radius360XGlobal.MediumPopupSize = new Size(500, 250);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                // The title width follows the window here; a 1000-wide page gives 1000 - 520 =
                // 480.
                PageTitleWidth = this.Width - 520;
            }
            else if (lDevice == DeviceIdiom.Desktop && (this.Width >= 500 && this.Width <= 700))
            {
                Radius360XGlobal.PopupSize = new Size(this.Width - 50-widthdiffpercentage, this.Height - 50);
                Radius360XGlobal.MediumPopupSize = new Size(300, 300);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                PageTitleWidth = 450;
            }
            else if (lDevice == DeviceIdiom.Desktop && (this.Width >= 1201 && this.Width <= 2500))
            {

                Radius360XGlobal.PopupSize = new Size(this.Width - 150-widthdiffpercentage, this.Height - 150);
                Radius360XGlobal.MediumPopupSize = new Size(560, 300);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                PageTitleWidth = 900;
            }
            else if (lDevice == DeviceIdiom.Phone && orientation == DisplayOrientation.Portrait)
            {
                Radius360XGlobal.PopupSize = new Size(this.Width, this.Height);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                Radius360XGlobal.MediumPopupSize = new Size(this.Width - 40, this.Height - 520);
                PageTitleWidth = 260;
            }
            else if (lDevice == DeviceIdiom.Phone && orientation == DisplayOrientation.Landscape)
            {
                // Phone landscape leaves PageTitleWidth at whatever an earlier size event set.
                Radius360XGlobal.PopupSize = new Size(this.Width, this.Height);
                Radius360XGlobal.MediumPopupSize = new Size(this.Width - 200, this.Height - 100);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
            }
            else if (lDevice == DeviceIdiom.Tablet && orientation == DisplayOrientation.Portrait && this.Width >= 600 && this.Width <= 1200)
            {
                Radius360XGlobal.PopupSize = new Size(this.Width, this.Height);
                Radius360XGlobal.MediumPopupSize = new Size(this.Width - 100, this.Height - 700);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                PageTitleWidth = 560;
            }
            else if (lDevice == DeviceIdiom.Tablet && orientation == DisplayOrientation.Landscape)
            {
                Radius360XGlobal.PopupSize = new Size(this.Width, this.Height);
                Radius360XGlobal.MediumPopupSize = new Size(this.Width - 250, this.Height - 200);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                PageTitleWidth = 560;
            }
            else
            {
                // Fallback for all cases not matched above, including desktop widths under 500 or
                // over 2500.
                Radius360XGlobal.PopupSize = new Size(this.Width - 50, this.Height - 80);
                Radius360XGlobal.MediumPopupSize = new Size(this.Width - 50, this.Height - 50);
                Radius360XGlobal.SmallPopupSize = new Size(this.Width, this.Height);
                PageTitleWidth = 560;
            }
        }
        catch (Exception ex)
        {
            BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }

    public void BackBtn_Clicked(Object sender, EventArgs e)
    {
        // Routes the tap through Shell's own back-button handling, which is shown when the stack
        // has two or more entries (see OnAppearing).
        Shell.Current.SendBackButtonPressed();
    }
}
