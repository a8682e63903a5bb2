/*
 * Partial code-behind for the order entry page. It binds the page to a view model, taken from the
 * service container or passed in, and subscribes to its events to open the client history popup,
 * show a copied-text snackbar and handle theme changes. It builds toolbar menu entries according
 * to whether the order already exists and whether sales tax applies. ClearData asks for
 * confirmation, closes the toolbar dropdowns, logs the clear, resets view model fields through
 * SetDefaultValues, reloads order types and taxes and rebuilds the sales rep menu. IsBusy blocks a
 * second clear from starting while one is running.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.DependencyInjection;
using BelraTro.CustomControls;
using MenuItem = Microsoft.Maui.Controls.MenuItem;

namespace BelraTro
{
  public partial class NewOrderView : MasterContentPage
  {
    //Constructor 
    public NewOrderView()
    {
      InitializeComponent();
      vm = Ioc.Default.GetService<NewOrderViewModel>();
      BindingContext = vm;
      vm.SalesClientHistoryEvent += async (sender, e) =>
      {
        SalesClientHistoryPopup.IsOpen = true;
      };
      // The event argument is cast to string and shown as the copied text.
      vm.ClipBoardEvent += async (sender, e) =>
      {
        string UserInput = (string)e;
        await this.DisplaySnackbar("Copied: " + UserInput);
      };
      vm.ThemeChanged += Vm_ThemeChanged;
    }

    //Constructor
    public NewOrderView(NewOrderViewModel model)
    {
      InitializeComponent();
      this.vm = model;
      BindingContext = vm;
      // This constructor does not subscribe to ClipBoardEvent, so no copy snackbar appears for a
      // view model passed in here.
      vm.SalesClientHistoryEvent += async (sender, e) =>
      {
        SalesClientHistoryPopup.IsOpen = true;
      };
      vm.ThemeChanged += Vm_ThemeChanged;

    }

    protected override void CreateMenuToolbar()
    {
      MoreBtn.CreateMenuToolbar(this, vm);

      // Existing orders get site, sales rep and sales history menus, while new orders get only the
      // site menu.
      if (vm.IsExistingOrder)
      {
        menu.CreateSiteMenuItem(vm,SetSiteMenuItem) ;
        menu.CreateSalesRepMenu(vm,bindindAction);
        menu.CreateSalesHistoryMenu(SalesHistoryMenuCommand);

      }
      else
        menu.CreateSiteMenuItem(vm,SetSiteMenuItem);

      // The tax menu is added only when the admin setting marks the order as a sales tax order.
      if (vm.AdminSetting.IsSalesTaxOrder)
      {
        menu.CreateTaxMenu(TaxMenuCommand);
      }
    }

    async void SetSiteMenuItem()
    {
        await OpenSitePopup();
    }

    /// <summary>
    /// Passed to the sales rep menu as its action, it flips the dropdown open state on each call.
    /// </summary>
    protected  void bindindAction()
    {
      vm.IsDropDownClose = !vm.IsDropDownClose;
    }

    //Event Close Toolbar Menu
    private async Task CloseToolbar()
    {
      try
      {
        // All four dropdown flags are reset, then the backdrop lets taps through and the More
        // button shows again.
        if (vm.IsDropDownClose || vm.IsDropDownCloseFilter || vm.IsDropDownSalesTaxClose || vm.IsDropDownSaleTaxClose)
        {
          vm.IsDropDownClose = false;
          vm.IsDropDownCloseFilter = false;
          vm.IsDropDownSalesTaxClose = false;
          vm.IsDropDownSaleTaxClose = false;
        }

        Backdrop.InputTransparent = true;
        vm.IsVisibleMoreBtn = true;
        vm.IsVisibleBackdrop = false;
      }
      catch (Exception ex)
      {
        BaseViewModel.AppErrorLogs(ex, "NewOrderView", "CloseToolbar", "");
      }
    }

    private async void QtyLabel_OnChecked(object sender, CheckedEventArgs e)
    {
      try
      {
        // Focus moves to quantity only on check, when the order type is "Qty" and quantity is
        // still 0; with a quantity of 5, nothing happens.
        if (e.IsChecked)
        {
          if(vm.OrderType != null && vm.OrderType.PMDescription == "Qty" && vm.Qty == 0)
          {
            vm.IsFocusedQty = true;
          }
        }
      }
      catch (Exception ex)
      {
        BaseViewModel.AppErrorLogs(ex, "NewOrderView", "QtyLabel_OnChecked", "");
      }
    }

    private async void ExtSellLabel_OnChecked(object sender, CheckedEventArgs e)
    {
      try
      {
        if (e.IsChecked)
        {
          if(vm.OrderType != null && vm.OrderType.PMDescription == "Ext Sell"
            && vm.Sell == 0)
          {
            vm.IsFocusedSell = true;
          }
        }
      }
      catch (Exception ex)
      {
        BaseViewModel.AppErrorLogs(ex, "NewOrderView", "ExtSellLabel_OnChecked", "");
      }

    }


    private void Vm_ThemeChanged(object sender,EventArgs e)
    {
    }

    private async void MyListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
    {
    }

    private async void GoToMyOrders(AppShell shell)
    {
      // After navigating, every stack entry except the last is removed, so with three pages the
      // loop visits indexes 0 and 1.
      await shell.GoToAsync("//MyOrders");
      var child = shell.CurrentPage.Navigation.NavigationStack;
      for (int i = 0; i < child.Count - 1; i++)
        shell.CurrentPage.Navigation.RemovePage(child[i]);
    }
    public async Task ClearData()
    {
      try
      {
        // A repeated call while the confirmation alert is open returns at once, and finally clears
        // the flag.
        if (IsBusy)
          return;

        IsBusy = true;
        var result = await DisplayAlertAsync("", MSG.Common011 + "clear the current data?", CommonConstants.AlertMessageBoxYes, CommonConstants.AlertMessageBoxNo);

        if (result)
        {
          // This call is not awaited, but its body has no awaits, so it finishes before the next
          // line.
          CloseToolbar();
          DateTime dt = DateTime.Now;
          // Only the action text and message differ between existing and new orders.
          if (vm.IsExistingOrder)
            await AppRadius360Logger.RecordLog("CLEARED", "Cleared  Order ", IReadWriteFile.Read(CommonConstants.FileName), typeof(NewOrderView), dt, DateTime.Now);
          else
            await AppRadius360Logger.RecordLog("ClEARED", "Cleared New Order ", IReadWriteFile.Read(CommonConstants.FileName), typeof(NewOrderView), dt, DateTime.Now);

          // IsCleared stays true for the whole reset and is set back to false at the end.
          vm.IsCleared = true;
         
          SetDefaultValues();

          if (PortraitView != null)
            PortraitView.ScrollToAsync(0, 0, false);


          vm.SalesDetailTaxList.Clear();
          await InitialiseNewItem();
          await vm.GetAllOrderTypes();
          await vm.GetAllTaxes();

          vm.SrepOutput = string.Empty;

          // A fresh "Sales Rep" item replaces the old one before the menu is rebuilt.
          SrepMenuItem = new MenuItem { Text = "Sales Rep" };
          menu.CreateSalesRepMenu(vm,bindindAction);

          vm.Description = string.Empty;
          vm.mastermod = null;

          vm.SpecialInstructions = string.Empty;
          vm.InternalInstructions = string.Empty;
          vm.Note = string.Empty;
          vm.Memo = string.Empty;
          // With forced prompts, the internal memo and note sections are hidden again after a
          // clear.
          if(vm.AdminSetting.IsForcePrompt)
          {
            vm. IsVisibleInternalMemo = false;
            vm. IsVisibleNote= false;
          }
         
          vm.IsCleared = false;
        }
      }
      catch (Exception ex)
      {
        BaseViewModel.AppErrorLogs(ex, "SettingPage", "ClearData", "");
      }
      finally
      {
        IsBusy = false;
      }
    }

    private void SetDefaultValues()
    {
      try
      {
        // If the order type list is empty, First throws, and the catch logs it, leaving the later
        // defaults unset.
        vm.OrderTypes = vm.Ordertypes;
        vm.OrderType = vm.OrderTypes.First();
        vm.StepQty = 1;
        vm.Taxes = vm.SalesTaxes;
        vm.MSalesTax = vm.MFreightTax = vm.MMiscTax = vm.MMemoText;
        // The debtor's tax is chosen when a PKID matches; otherwise a new empty MasterMod is used.
        vm.Tax = vm.Taxes.FirstOrDefault(x => x.PKID == vm.DebtorTax, new MasterMod());
        // Customer fields are blanked on the existing Customer object, and the address indexes and
        // customer id reset to 0.
        vm.Customer.CustomerName = "";
        vm.Customer.CustomerNumber = "";
        vm.Customer.OtherAddresses = string.Empty;
        vm.AddressIndex = 0;
        vm.OtherAddressesIndex = 0;
        vm.CustomerPKID = 0;
        vm.Address = new();
        vm.IsVisibleSampleOrder = false;

        vm.IsDropDownClose = false;
        vm.IsDropDownSalesTaxClose = false;
        vm.IsVisibleSalesTax = false;
        vm.IsVisiblePortrait = true;
        vm.IsDropDownCloseFilter = false;
        vm.IsDropDownSaleTaxClose = false;
        vm.IsDropDownSelect = false;
        vm.NewOrderItem.PKID = 0;


      }
      catch (Exception ex)
      {
        BaseViewModel.AppErrorLogs(ex, "SettingPage", "SetDefaultValues", "");
      }


    }
  }
}
