/*
 * Holds the state behind the shell's flyout menu and fills it from the logged-in user's roles. The
 * constructor reads the user's roles first, and that step may set App.SelectedApp. It can then
 * rebuild the shell pages for every role, and it loads the menus for the chosen mode. The query
 * result is cut at index 11: MenuItems gets the first part and MoreMenuItems gets the rest, and
 * each item gets an icon looked up by its TargetType. The HamburgerMenu command switches the
 * flyout between a 240-wide and a 94-wide layout. Navigation routes are registered per mode, shell
 * pages are announced through WeakReferenceMessenger, and default email setup rows are created for
 * the current mode.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Views;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BelraTro.ViewModels;
public partial class HamburgerMenuViewModel : BBaseViewModel
{
    /// <summary>
    /// Only ClosePopupOnResizes reads this field here, and it skips the call while the field is
    /// null.
    /// </summary>
    public DrawerMoreFeatures drawerMoreFeatures;   
    /// <summary>
    /// Each [ObservableProperty] field gets a generated PascalCase property that raises change
    /// notifications. Assign through that property (IsMenuName, FlyOutWidth and so on), not the
    /// field, or bound views will not update.
    /// </summary>
    [ObservableProperty]
    private bool isMenuName;
    [ObservableProperty]
    private bool isExpandButton;
    [ObservableProperty]
    private bool isCollapseButton;
    [ObservableProperty]
    private bool isCollapsedFooter;

    /// <summary>
    /// Shows "0:0:0" until the first timer callback reaches UpdateTimerView.
    /// </summary>
    [ObservableProperty]
    private string updateRemanningTime = "0:0:0";

    [ObservableProperty]
    private bool isExpandFooter;
    [ObservableProperty]
    private bool isIcon;
    [ObservableProperty]
    private bool isIconWithName;
    [ObservableProperty]
    private string userName;
    [ObservableProperty]
    private bool isVisibleUserName;

    /// <summary>
    /// Doubles as the layout state: 240 means expanded and 94 means collapsed. HamburgerMenu tests
    /// for exactly 240, so any other value counts as collapsed.
    /// </summary>
    [ObservableProperty]
    private double flyOutWidth;
    /// <summary>
    /// Locked on desktop platforms and Flyout elsewhere, as chosen in the constructor.
    /// </summary>
    [ObservableProperty]
    private FlyoutBehavior flyOutBehavior;
    [ObservableProperty]
    private string apiName;
    [ObservableProperty]
    private string version;
    /// <summary>
    /// Holds at most the first 11 menu entries for the current mode; SetMoreItem puts the rest in
    /// MoreMenuItems.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<FlyoutPageItem> menuItems;
    /// <summary>
    /// Although the field is public, the attribute still generates MoreMenuItems, and that property
    /// is the one SetMoreItem assigns.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<FlyoutPageItem> moreMenuItems = new ObservableCollection<FlyoutPageItem>();
    /// <summary>
    /// Written only by SetSpanCount: 3 for desktop and tablet, 2 for phone and any other idiom.
    /// </summary>
    [ObservableProperty]
    private int spanCount;
    /// <summary>
    /// Set by GetAppTypeDetail to the mode of the other role offered as an alternative.
    /// </summary>
    [ObservableProperty]
    private AppType moreApp;

    /// <summary>
    /// The DescriptionAttribute text of MoreApp, or empty if that lookup failed.
    /// </summary>
    [ObservableProperty]
    private string moreAppName = "";
    /// <summary>
    /// Stays null until GetUserRoles finds at least one qualifying role. It then gets one entry per
    /// RM, LOADER or SFA role, in role order.
    /// </summary>
    [ObservableProperty]
    private List<AppType> appList;

    /// <summary>
    /// True only when the user has more than one qualifying role; set by GetAppType.
    /// </summary>
    [ObservableProperty]
    private bool isVisibleMoreApp;
    [ObservableProperty]
    private bool isVisibleDrawerMoreApp;

    /// <summary>
    /// Exposed as HamburgerMenuCommand by the generated RelayCommand. Each call flips the flyout
    /// between the expanded and collapsed layouts.
    /// </summary>
    [RelayCommand]
    void HamburgerMenu()
    {
      
        try
        {
            // Taps are ignored while a load is in progress, so the layout does not change
            // mid-load.
            if (!Radius360XGlobal.IsLoading)
            {
                // The width is also the state flag. At 240 the menu collapses. Any other width,
                // including 94 or the default 0, expands it.
                if (FlyOutWidth == 240) //toggle
                {
                    foreach (var item1 in MenuItems)
                    {
                        IsIconWithName = false;
                        IsIcon = true;
                    }
                    // The collapsed layout shows icons only, and the footer, buttons and user name
                    // change to match.
                    FlyOutWidth = 94;
                    IsExpandFooter = false;
                    IsCollapsedFooter = true;
                    IsCollapseButton = false;
                    IsExpandButton = true;
                    IsVisibleUserName = false;
                    // A new collection instance makes the generated setter raise a change, because
                    // it only notifies when the value differs. Bound lists then redraw the items
                    // with the new icon flags.
                    MenuItems = new ObservableCollection<FlyoutPageItem>(MenuItems);
                }
                else
                {
                    // Expanding reloads both lists from the query for the current App.SelectedApp.
                    // A mode change made since the last expand shows up here. SetMenuItem must run
                    // first, because SetMoreItem re-wraps MenuItems.
                    SetMenuItem(App.SelectedApp.ToString());
                    SetMoreItem(App.SelectedApp.ToString());
                    FlyOutWidth = 240;//original              
                    IsExpandFooter = true;
                    IsCollapsedFooter = false;//false
                    IsCollapseButton = true;//true
                    IsExpandButton = false;//false
                    IsIconWithName = true;
                    IsIcon = false;
                    IsVisibleUserName = true;
                }
            }
        }
        catch (Exception ex)
        {
            // Errors are logged and not rethrown, so a failure part way through leaves the flags
            // as far as they were set.
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }

    }

    /// <summary>
    /// The order matters. GetUserRoles may set App.SelectedApp from the roles, and every later step
    /// reads that mode: the menu loads, the email setup and the routes chosen elsewhere.
    /// </summary>
    public HamburgerMenuViewModel()
    {
        try
        {
            UserName = Radius360XGlobal.GetLoginUserName();
            GetUserRoles();
            // When the menu definition has changed, a "ClearShell" string message is sent first.
            // Then one ShellContentData is sent per distinct page across all of the user's modes.
            // The flag is reset so the next construction skips this rebuild.
            if (Radius360XGlobal.IsMenuItemChanged)
            {
                WeakReferenceMessenger.Default.Send<string>("ClearShell");
                SetMenuItemShellContent();
                Radius360XGlobal.IsMenuItemChanged = false;
            }
            // These calls load the 11-item main menu and the overflow list for the mode chosen
            // above.
            SetMenuItem(App.SelectedApp.ToString());
            SetMoreItem(App.SelectedApp.ToString());
            IsIconWithName = true;
            IsMenuName = true;
            IsExpandFooter = true;
            IsCollapseButton = true;
            IsVisibleUserName = true;
            FlyOutWidth = 240;
            // On Windows and Mac Catalyst the flyout is locked open beside the content. Other
            // platforms use a flyout that slides in.
            if (DeviceInfo.Platform == DevicePlatform.WinUI
                || DeviceInfo.Platform == DevicePlatform.MacCatalyst)
            {
                FlyOutBehavior = FlyoutBehavior.Locked;
            }
            else
            {
                FlyOutBehavior = FlyoutBehavior.Flyout;
            }
            Version = MainLib.APPLICATION_VERSION;
            // ApiName comes from the first UserProgram row stored for the login user name. It
            // stays unset when no row exists.
            var adr = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername",
                 Radius360XGlobal.GetLoginUserName()) as List<UserProgram>;
            if (adr != null && adr.Count > 0)
            {
                ApiName = adr[0].ServerName;
            }
            // The timer is reset before it starts, and UpdateTimerView is passed as the callback
            // that feeds UpdateRemanningTime.
            Radius360XGlobal.IsLoggedIn = true;
            App.ResetTimer();
            App.StartTimer(UpdateTimerView);
            App.FrequencyTimer();

            // StepQty is changed only when the STEP_QTY client option is non-empty. int.TryParse
            // resets its out value to 0 on failure, so a value such as "abc" stores 0, while "5"
            // stores 5.
            var tmpStepQty = 1;
            if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.STEP_QTY)))
            {
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.STEP_QTY), out tmpStepQty);
                Radius360XGlobal.StepQty = tmpStepQty;
            }

            // This seeds a default email setup row for each email screen of the current mode, so
            // it must follow GetUserRoles.
            SetDefaultEmailSetup();
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(HamburgerMenuViewModel), "Constructor", "");
        }
    }
    /// <summary>
    /// Sets the column count for the menu grid from the device idiom: 3 on desktop or tablet, 2 on
    /// phone or any unknown idiom.
    /// </summary>
    public void SetSpanCount()
    {
        if (DeviceInfo.Current.Idiom == DeviceIdiom.Desktop)
        {
            SpanCount = 3;
        }
        else if (DeviceInfo.Current.Idiom == DeviceIdiom.Tablet)
        {
            SpanCount = 3;
        }
        else if (DeviceInfo.Current.Idiom == DeviceIdiom.Phone)
        {
            SpanCount = 2;
        }
        else
            SpanCount = 2;
    }
    /// <summary>
    /// Fills MoreMenuItems with the menu entries past the first 11. For example, 15 entries put
    /// entries 12 to 15 here, and 11 or fewer leave the list empty. It uses the same cut as
    /// SetMenuItem, so together the two lists cover the whole query result.
    /// </summary>
    public void SetMoreItem(string appType)
    {
        try
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                MoreMenuItems = new ObservableCollection<FlyoutPageItem>(objRadius360XQuery.GetMenuItems(appType).Skip(11));
            }
            else
            {
                MoreMenuItems = new ObservableCollection<FlyoutPageItem>(objRadius360XQuery.GetMenuItems(appType).Skip(11));
            }
            // Icons are set on the items after the copy, so they land on the objects the list
            // holds.
            foreach (var item in MoreMenuItems)
            {
                SetMenuIcons(item);
            }
            // This re-wraps MenuItems so its bound view refreshes as well. It needs MenuItems to
            // be set already; a null MenuItems throws here, and the catch below logs it.
            MenuItems = new ObservableCollection<FlyoutPageItem>(MenuItems);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Sets MenuIcon from the item's TargetType name. Several views share one glyph, and any name
    /// without a case gets the default glyph. A new menu page needs a case here to get its own
    /// icon.
    /// </summary>
    private void SetMenuIcons(FlyoutPageItem item)
    {      
        switch (item.TargetType)
        {
            case "DashboardView":
                item.MenuIcon = "\uDB82\uDC1F";
                break;
            case "CustomerAccountView":
                item.MenuIcon = "\uDB80\uDC04";
                break;
            case "ItemView":
                item.MenuIcon = "\uDB84\uDC6F";
                break;
            case "ProductCatalogView":
                item.MenuIcon = "\uDB80\uDCBD";
                break;
            case "CallPlanView":
                item.MenuIcon = "\uDB86\uDDDB";
                break;
            case "OrderGuideView":
                item.MenuIcon = "\uDB81\uDD45";
                break;
            case "UnsentOrderView":
                item.MenuIcon = "\uDB82\uDDCA";
                break;
            case "SubmittedOrderView":
                item.MenuIcon = "\uDB82\uDDC9";
                break;
            case "OrdersView":
                item.MenuIcon = "\uDB82\uDDC9";
                break;
            case "InvoiceView":
                item.MenuIcon = "\uDB82\uDC24";
                break;
            case "InventoryView":
                item.MenuIcon = "\uDB83\uDF81";
                break;
            case "TopSellingView":
                item.MenuIcon = "\uDB81\uDCCE";
                break;
            case "RouteView":
                item.MenuIcon = "\uDB80\uDF50";
                break;
            case "AddToCartView":
                item.MenuIcon = "\uDB83\uDD66";
                break;
            case "ProductDetailsView":
                item.MenuIcon = "\uDB80\uDCBD";
                break;
            case "SampleOrderView":
                item.MenuIcon = "\uDB81\uDEB0";
                break;
            case "StopsView":
                item.MenuIcon = "\uDB84\uDE12";
                break;
            case "TruckLoadingView":
                item.MenuIcon = "\uDB86\uDD80";
                break;
            case "CreditMemoView":
                item.MenuIcon = "\uDB81\uDEB0";
                break;
            case "DeliveredStopsView":
                item.MenuIcon = "\uDB84\uDE9A";
                break;
            case "DriverInvoiceView":
                item.MenuIcon = "\uDB81\uDCF7";
                break;
            case "PaymentsView":
                item.MenuIcon = "\uDB80\uDD15";
                break;
            case "DriverRouteView":
                item.MenuIcon = "\uDB81\uDEB0";
                break;
            case "OpenSalesOrderView":
                item.MenuIcon = "\uDB81\uDEB0";
                break;
            case "ReportsView":
                item.MenuIcon = "\uDB84\uDC29";
                break;
            case "SubmittedCreditMemoView":
                item.MenuIcon = "\uDB81\uDEB0";
                break;
            case "TransferView":
                item.MenuIcon = "\uDB86\uDE94";
                break;
            case "UnsentCreditMemoView":
                item.MenuIcon = "\uDB81\uDEB0";
                break;
            // This case covers unrecognized TargetType values, so every item gets some icon.
            default:
                item.MenuIcon = "\uDB84\uDF0C";
                break;
        }
    }
    /// <summary>
    /// Loads the first 11 menu entries for the given mode name. For example, 15 entries give 11
    /// here, and 6 entries give all 6. Unlike SetMoreItem it has no try/catch, so query errors
    /// reach the caller.
    /// </summary>
    internal void SetMenuItem(string appType)
    {
        if (DeviceInfo.Platform == DevicePlatform.Android)
        {
            MenuItems = new ObservableCollection<FlyoutPageItem>(objRadius360XQuery.GetMenuItems(appType).Take(11));
        }
        else
        {
            MenuItems = new ObservableCollection<FlyoutPageItem>(objRadius360XQuery.GetMenuItems(appType).Take(11));
        }

        foreach (var item in MenuItems)
        {
            SetMenuIcons(item);
        }
        // The icons were set in place, so a new instance is assigned to make the generated setter
        // raise a change for bound views.
        MenuItems = new ObservableCollection<FlyoutPageItem>(MenuItems);

    }
    /// <summary>
    /// Announces shell pages for every mode in AppList. The modes are joined with "','", so [SFA,
    /// RM] becomes "SFA','RM". The result is passed where SetMenuItem passes a single mode name.
    /// </summary>
    internal void SetMenuItemShellContent()
    {
        var appList1 = string.Join("','", AppList?.ToList());
        // One shell item per page: a page on the menus of two modes would otherwise get two items
        // with the same route, and "//" + its route would match both.
        foreach (var item in objRadius360XQuery.GetMenuItems(appList1).DistinctBy(x => x.TargetType))
        {
            SetShellContentData(item);
        }
    }
    /// <summary>
    /// Removes every route that RegisterRoute can add in any mode, including routes that belong
    /// only to SFA or only to RM and LOADER.
    /// </summary>
    public void UnRegisterRoute()
    {
        Routing.UnRegisterRoute(nameof(NewOrderConfrimView));
        Routing.UnRegisterRoute(nameof(NewOrderView));
        Routing.UnRegisterRoute(nameof(SetUpView));
        Routing.UnRegisterRoute(nameof(AdditionalInfoView));
        Routing.UnRegisterRoute(nameof(AboutView));
        Routing.UnRegisterRoute(nameof(EmailSetupView));
        Routing.UnRegisterRoute(nameof(TableSyncStatusView));
        Routing.UnRegisterRoute(nameof(CustomerNotesListView));
        Routing.UnRegisterRoute(nameof(CustomerNotesView));
        Routing.UnRegisterRoute(nameof(UpdateView));
        Routing.UnRegisterRoute(nameof(ItemUpdateView));
        Routing.UnRegisterRoute(nameof(AfterSubmitViewSalesOrderEmailView));
        Routing.UnRegisterRoute(nameof(SalesOrderPdfView));
        Routing.UnRegisterRoute(nameof(TruckLoadingDetailsView));
        Routing.UnRegisterRoute(nameof(DeliveryListView));
        Routing.UnRegisterRoute(nameof(InvoiceFormView));
        Routing.UnRegisterRoute(nameof(PaymentReceiveView));
        Routing.UnRegisterRoute(nameof(CustomerDraftView));
        Routing.UnRegisterRoute(nameof(InvoicePdfView));
        Routing.UnRegisterRoute(nameof(PreInvoicePdfView));
        Routing.UnRegisterRoute(nameof(InvoicePaymentPdfView));
    }
    /// <summary>
    /// Clearing first means the registered routes reflect only the current App.SelectedApp. Without
    /// it, routes from a previous mode would stay registered after a switch.
    /// </summary>
    public void RegisterRoute()
    {

        UnRegisterRoute();

        // These four routes are registered in every mode, including modes with no branch below.
        Routing.RegisterRoute(nameof(SetUpView), typeof(SetUpView));
        Routing.RegisterRoute(nameof(AboutView), typeof(AboutView));
        Routing.RegisterRoute(nameof(EmailSetupView), typeof(EmailSetupView));

        Routing.RegisterRoute(nameof(TableSyncStatusView), typeof(TableSyncStatusView));
        // Only SFA, RM and LOADER add their own routes. RM and LOADER register the same seven
        // routes. InvoiceFormView and InvoicePdfView appear in all three branches.
        if (App.SelectedApp == AppType.SFA)
        {
          
            Routing.RegisterRoute(nameof(NewOrderConfrimView), typeof(NewOrderConfrimView));
            Routing.RegisterRoute(nameof(NewOrderView), typeof(NewOrderView));
            Routing.RegisterRoute(nameof(AdditionalInfoView), typeof(AdditionalInfoView));
            Routing.RegisterRoute(nameof(CustomerNotesListView), typeof(CustomerNotesListView));
            Routing.RegisterRoute(nameof(CustomerNotesView), typeof(CustomerNotesView));
            Routing.RegisterRoute(nameof(UpdateView), typeof(UpdateView));
            Routing.RegisterRoute(nameof(ItemUpdateView), typeof(ItemUpdateView));
            Routing.RegisterRoute(nameof(InvoiceFormView), typeof(InvoiceFormView));
            Routing.RegisterRoute(nameof(AfterSubmitViewSalesOrderEmailView), typeof(AfterSubmitViewSalesOrderEmailView));
            Routing.RegisterRoute(nameof(SalesOrderPdfView), typeof(SalesOrderPdfView));
            Routing.RegisterRoute(nameof(CustomerDraftView), typeof(CustomerDraftView));
            Routing.RegisterRoute(nameof(InvoicePdfView), typeof(InvoicePdfView));
            Debug.WriteLine("Register Route App Type SFA");
        }
        else if(App.SelectedApp == AppType.RM)
        {
            Routing.RegisterRoute(nameof(TruckLoadingDetailsView), typeof(TruckLoadingDetailsView));
            Routing.RegisterRoute(nameof(DeliveryListView), typeof(DeliveryListView));
            Routing.RegisterRoute(nameof(PaymentReceiveView), typeof(PaymentReceiveView));
            Routing.RegisterRoute(nameof(InvoiceFormView), typeof(InvoiceFormView));
            Routing.RegisterRoute(nameof(PreInvoicePdfView), typeof(PreInvoicePdfView));
            Routing.RegisterRoute(nameof(InvoicePdfView), typeof(InvoicePdfView));
            Routing.RegisterRoute(nameof(InvoicePaymentPdfView), typeof(InvoicePaymentPdfView));
            Debug.WriteLine("Register Route App Type RM");
        }
        else if (App.SelectedApp == AppType.LOADER)
        {
            Routing.RegisterRoute(nameof(TruckLoadingDetailsView), typeof(TruckLoadingDetailsView));
            Routing.RegisterRoute(nameof(DeliveryListView), typeof(DeliveryListView));
            Routing.RegisterRoute(nameof(PaymentReceiveView), typeof(PaymentReceiveView));
            Routing.RegisterRoute(nameof(InvoiceFormView), typeof(InvoiceFormView));
            Routing.RegisterRoute(nameof(InvoicePdfView), typeof(InvoicePdfView));
            Routing.RegisterRoute(nameof(PreInvoicePdfView), typeof(PreInvoicePdfView));
            Routing.RegisterRoute(nameof(InvoicePaymentPdfView), typeof(InvoicePaymentPdfView));           
            Debug.WriteLine("Register Route App Type LOADER");
        }


    }
    /// <summary>
    /// Passed to App.StartTimer in the constructor. It stores the time text exactly as given, so
    /// the remaining-time display shows it unchanged.
    /// </summary>
    private void UpdateTimerView(string time)
    {
        
        UpdateRemanningTime = time;
    }
    /// <summary>
    /// Turns a menu item into a ShellContentData message that carries the page type and the item's
    /// IsDefault flag. Listeners registered with WeakReferenceMessenger receive it. A TargetType
    /// without a case sends nothing; PaymentsView, for example, has an icon case but no case here.
    /// A new page needs a case both here and in SetMenuIcons.
    /// </summary>
    private void SetShellContentData(FlyoutPageItem item)
    {
        switch (item.TargetType)
        {
            case "DashboardView":
                ShellContentData message1 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(DashboardView)
                };
                WeakReferenceMessenger.Default.Send(message1);
                break;
            case "CustomerAccountView":
                ShellContentData message2 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(CustomerAccountView)
                };
                WeakReferenceMessenger.Default.Send(message2);
                break;
            case "ItemView":
                ShellContentData message3 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(ItemView)
                };
                WeakReferenceMessenger.Default.Send(message3);
                break;
            case "ProductCatalogView":
                ShellContentData message4 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(ProductCatalogView)
                };
                WeakReferenceMessenger.Default.Send(message4);
                break;
            case "CallPlanView":
                ShellContentData message5 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(CallPlanView)
                };
                WeakReferenceMessenger.Default.Send(message5);
                break;
            case "OrderGuideView":
                ShellContentData message6 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(OrderGuideView)
                };
                WeakReferenceMessenger.Default.Send(message6);
                break;
            case "UnsentOrderView":
                ShellContentData message7 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(UnsentOrderView)
                };
                WeakReferenceMessenger.Default.Send(message7);
                break;
            case "SubmittedOrderView":
                ShellContentData message8 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(SubmittedOrderView)
                };
                WeakReferenceMessenger.Default.Send(message8);
                break;
            case "OrdersView":
                ShellContentData message88 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(OrdersView)
                };
                WeakReferenceMessenger.Default.Send(message88);
                break;
            case "InvoiceView":
                ShellContentData message9 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(InvoiceView)
                };
                WeakReferenceMessenger.Default.Send(message9);
                break;
            case "InventoryView":
                ShellContentData message10 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(InventoryView)
                };
                WeakReferenceMessenger.Default.Send(message10);
                break;

            case "TopSellingView":
                ShellContentData message11 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(TopSellingView)
                };
                WeakReferenceMessenger.Default.Send(message11);
                break;
            case "RouteView":
                ShellContentData message12 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(RouteView)
                };
                WeakReferenceMessenger.Default.Send(message12);
                break;
            case "AddToCartView":
                ShellContentData message13 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(AddToCartView)
                };
                WeakReferenceMessenger.Default.Send(message13);
                break;
            case "ProductDetailsView":
                ShellContentData message14 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(ProductDetailsView)
                };
                WeakReferenceMessenger.Default.Send(message14);
                break;
            case "SampleOrderView":
                ShellContentData message15 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(SampleOrderView)
                };
                WeakReferenceMessenger.Default.Send(message15);
                break;
            case "StopsView":
                ShellContentData message16 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(StopsView)
                };
                WeakReferenceMessenger.Default.Send(message16);
                break;
            case "TruckLoadingView":
                ShellContentData message17 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(TruckLoadingView)
                };
                WeakReferenceMessenger.Default.Send(message17);
                break;
            case "CreditMemoView":
                ShellContentData message18 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(CreditMemoView)
                };
                WeakReferenceMessenger.Default.Send(message18);
                break;
            case "DeliveredStopsView":
                ShellContentData message19 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(DeliveredStopsView)
                };
                WeakReferenceMessenger.Default.Send(message19);
                break;
            case "DriverInvoiceView":
                ShellContentData message20 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(DriverInvoiceView)
                };
                WeakReferenceMessenger.Default.Send(message20);
                break;
            case "DriverRouteView":
                ShellContentData message22 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(DriverRouteView)
                };
                WeakReferenceMessenger.Default.Send(message22);
                break;
            case "OpenSalesOrderView":
                ShellContentData message23 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(OpenSalesOrderView)
                };
                WeakReferenceMessenger.Default.Send(message23);
                break;
            case "ReportsView":
                ShellContentData message24 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(ReportsView)
                };
                WeakReferenceMessenger.Default.Send(message24);
                break;
            case "SubmittedCreditMemoView":
                ShellContentData message25 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(SubmittedCreditMemoView)
                };
                WeakReferenceMessenger.Default.Send(message25);
                break;
            case "TransferView":
                ShellContentData message26 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(TransferView)
                };
                WeakReferenceMessenger.Default.Send(message26);
                break;
            case "UnsentCreditMemoView":
                ShellContentData message27 = new ShellContentData()
                {
                    IsDefault = item.IsDefault,
                    TargetPage = typeof(UnsentCreditMemoView)
                };
                WeakReferenceMessenger.Default.Send(message27);


                break;
        }
    }   
    /// <summary>
    /// Makes sure every email screen of the current mode has a row in EmailSetupDB. Existing rows
    /// with a matching ViewName are left as they are, so repeated calls add nothing new.
    /// </summary>
    public void SetDefaultEmailSetup()
    {
        try
        {
            Debug.WriteLine("++++");
            List<string> enums = new List<string>();
            var appType = App.SelectedApp;
            Debug.WriteLine("++++ 2");
            // The SFA screen names are preset here, so DSD and any other unlisted mode keep this
            // list after the switch.
            enums = Enum.GetNames(typeof(EnumSFAEmailScreens)).ToList();
            switch (appType)
            {
                case AppType.SFA:
                    enums = Enum.GetNames(typeof(EnumSFAEmailScreens)).ToList();
                    break;
                case AppType.RM:
                    enums = Enum.GetNames(typeof(EnumRMEmailScreens)).ToList();
                    break;
                case AppType.LOADER:
                    enums = Enum.GetNames(typeof(EnumLoaderEmailScreens)).ToList();
                    break;
                case AppType.DSD:
                    break;
                default:
                    break;
            }

            foreach (var x in enums)
            {
                string viewName = "";

                // Each enum name is turned into the stored view name by the EmailSetupViewModel
                // helper for the same mode.
                switch (appType)
                {
                    case AppType.SFA:
                        viewName = EmailSetupViewModel.GetSFAViewName(x);
                        break;
                    case AppType.RM:
                        viewName = EmailSetupViewModel.GetRMViewName(x);
                        break;
                    case AppType.LOADER:
                        viewName = EmailSetupViewModel.GetLoaderViewName(x);
                        break;
                }
                // All rows are loaded and filtered in memory for each screen name. Any row with
                // that ViewName counts as present.
                var list = MainLib.EmailSetupDB.GetItems().Where(e => { return e.ViewName == viewName; })?.FirstOrDefault();
                if (list == null)
                {
                    // A new row starts from EmailReset's defaults and gets its view name.
                    // ConvertDates runs before the save.
                    var emailSetupitem = EmailSetupViewModel.EmailReset();
                    emailSetupitem.ViewName = viewName;
                    emailSetupitem.ConvertDates();
                    MainLib.EmailSetupDB.SaveItem(emailSetupitem);
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(HamburgerMenuViewModel), nameof(SetDefaultEmailSetup), "");
        }
    }
    /// <summary>
    /// Builds AppList and picks the mode only while AppList is null, so later calls on the same
    /// instance keep the first result.
    /// </summary>
    public void GetUserRoles()
    {
        try
        {
            if (AppList == null)
            {
                // DSD and ADMIN roles are excluded, and only roles whose TMID matches the
                // logged-in user's are kept.
                var userRoles = MainDefinitions.UserRoleDB?.GetItems()
                   ?.Where(x => x.AppId != (int)AppType.DSD && x.AppId != (int)AppType.ADMIN && x.TMID == Radius360XGlobal.GetLoginUser()?.TMID).ToList();
                // With no qualifying roles, AppList stays null and App.SelectedApp is left as it
                // was.
                if (userRoles != null && userRoles.Count() > 0)
                {
                    AppList = new List<AppType>();
                    // Role order is kept. For example, roles [RM, SFA] give AppList [RM, SFA], and
                    // two RM roles add RM twice.
                    userRoles.ForEach(x =>
                    {                       
                        if (x.AppId == (int)AppType.RM)
                        {
                            AppList.Add(AppType.RM);
                        }
                        if (x.AppId == (int)AppType.LOADER)
                        {
                            AppList.Add(AppType.LOADER);
                        }
                        if (x.AppId == (int)AppType.SFA)
                        {
                            AppList.Add(AppType.SFA);
                        }
                        return;
                    });
                    // The chosen mode is written to the global App.SelectedApp, which the menu,
                    // email and route code reads.
                    App.SelectedApp = GetAppType(userRoles);
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
    }
    /// <summary>
    /// Keeps an already chosen, non-zero App.SelectedApp; otherwise it derives the mode from the
    /// roles. As a side effect it sets whether another mode is offered, and which one.
    /// </summary>
    public AppType GetAppType(List<UserRole> uRoles)
    {
        AppType aType = AppType.SFA;
        try
        {
            aType = App.SelectedApp == 0 ? GetRoleBaseApp(uRoles) : App.SelectedApp;
            // A single role means there is no other mode to offer, so the switch stays hidden.
            if (uRoles.Count() == 1)
            {
                IsVisibleMoreApp = false;
            }
            else
            {
                // The first role whose AppId differs from the chosen mode becomes the alternative.
                // For example, roles [SFA, RM] with SFA chosen offer RM. GetAppTypeDetail sets
                // MoreApp and returns the name.
                var morApp = uRoles?.Where(x =>x.AppId != (int)aType)?.FirstOrDefault();
                IsVisibleMoreApp = true;
                MoreAppName = GetAppTypeDetail(morApp.AppId);
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(HamburgerMenuViewModel), MethodBase.GetCurrentMethod().Name, "");
        }
        // If an exception occurs, the value assigned so far is returned, which is SFA when the
        // derivation itself failed.
        return aType;
    }
    /// <summary>
    /// Converts a numeric AppId to AppType by parsing its text form, sets MoreApp, and returns that
    /// member's DescriptionAttribute text.
    /// </summary>
    public string GetAppTypeDetail(int enumApp)
    {
        string description = "";
        try
        {
            var enumType = typeof(AppType);
            var enumTypeVal = (AppType)Enum.Parse(enumType, enumApp.ToString());
            // MoreApp is set before the description lookup, so it keeps the parsed mode even if
            // that lookup fails.
            MoreApp = enumTypeVal;
            var memInfo = enumType.GetMember(enumTypeVal.ToString()).Where(m => m.DeclaringType == enumType).FirstOrDefault();
            // A member without a DescriptionAttribute makes the [0] index throw. The catch logs it
            // and the method returns an empty description.
            description = ((DescriptionAttribute)memInfo.GetCustomAttributes(typeof(DescriptionAttribute), false)[0]).Description;
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(HamburgerMenuViewModel), MethodBase.GetCurrentMethod().Name, "");
        }
        return description;
    }
    /// <summary>
    /// If every role is SFA, the result is SFA. When there are several roles, an SFA role wins, so
    /// the result is SFA. A single non-SFA role selects its own mode. When there are several roles
    /// and none is SFA, the first role selects its own mode.
    /// </summary>
    private AppType GetRoleBaseApp(List<UserRole> uRoles)
    {
        AppType aType = AppType.SFA;
        try
        {
            // With no non-SFA role, or an empty list, the method returns SFA without writing
            // App.SelectedApp here.
            if (uRoles.Any(x => x.AppId != (int)AppType.SFA))
            {
                UserRole uRole = null;
                if (uRoles.Count > 1)
                {
                    // With several roles, the first SFA role is used if there is one, and
                    // otherwise the first role.
                    uRole = uRoles?.Where(x => x.AppId == (int)AppType.SFA)?.FirstOrDefault() ?? uRoles?.FirstOrDefault();
                }
                else
                {
                    uRole = uRoles?.FirstOrDefault();
                }

                if (uRole != null)
                {
                    // Each branch sets both the return value and the global App.SelectedApp. Any
                    // AppId other than RM or LOADER counts as SFA.
                    if (uRole.AppId == (int)AppType.RM)
                    {
                        aType = AppType.RM;
                        App.SelectedApp = AppType.RM;
                    }
                    else if (uRole.AppId == (int)AppType.LOADER)
                    {
                        aType = AppType.LOADER;
                        App.SelectedApp = AppType.LOADER;
                    }                   
                    else
                    {
                        aType = AppType.SFA;
                        App.SelectedApp = AppType.SFA;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
        }
        return aType;
    }
    /// <summary>
    /// Lets the view forward a resize so the drawer closes itself. Nothing happens while
    /// drawerMoreFeatures is null.
    /// </summary>
    public void ClosePopupOnResizes()
    {
        if (drawerMoreFeatures != null)
            drawerMoreFeatures.CloseOnResize();
    }
  

}
