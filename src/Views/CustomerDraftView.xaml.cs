/*
 * Shows draft customers in a Telerik data grid bound to a CustomerAccountViewModel, with columns
 * built from the view model's GridPropertyList. The constructor and each appearance call
 * SetDynamicProperty with the draft-customer keys. When the page gets a parent, a dispatched task
 * builds the columns. OnAppearing wires selection handling, reloads drafts and adds a load-more
 * command, and OnDisappearing undoes that wiring and empties the column list.
 */
using System.Reflection;
using BelraTro.CustomControls;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.Views;
    public partial class CustomerDraftView : MasterContentPage
    {
        /// <summary>
        /// Set once in the constructor and used as the BindingContext, which is how the nested
        /// load-more command reaches it through Owner.BindingContext.
        /// </summary>
        private CustomerAccountViewModel vm;
        DynamicGrid dynamicGrid = new DynamicGrid();

        public CustomerDraftView()
        {
            InitializeComponent();
            this.BindingContext = vm = new CustomerAccountViewModel();
            vm.SetDynamicProperty("DraftCustomer", "DraftCustomerGrid");
        }
        public void DataGridInit()
        {
           
            try
            {
                // Columns come from whatever GridPropertyList holds at this moment; any exception
                // is logged, not rethrown, so the page stays up even if the grid gets no columns.
                dynamicGrid.SetGridColumn(itemDataGrid,vm.GridPropertyList);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                vm.IsCustomerDraftView = true;
                // A new grid helper is created on every appearance; the field and the draft
                // columns are also set up front so OnParentSet's deferred DataGridInit works
                // before the first appearance.
                dynamicGrid = new DynamicGrid();
                vm.IsVisibleAddCustomer = Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_ADD_CUSTOMER);
                vm.SetDynamicProperty("DraftCustomer", "DraftCustomerGrid");
                if (vm.Customer != null)
                {
                    itemDataGrid.SelectedItem = vm.Customer;
                }
                // Paired with the unsubscribe in OnDisappearing, so repeated appearances do not
                // stack extra handlers on the grid.
                itemDataGrid.SelectionChanged += vm.ItemDataGrid_SelectionChanged;
                vm.ReloadDraftCustomer();
                // OnDisappearing clears Commands, so after each appearance the grid holds one
                // load-more command.
                itemDataGrid.Commands.Add(new DraftCustomerViewLMDCommand());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();
            try
            {
                if (Parent != null)
                {
                    // Skipped when Parent is null, that is, when the page is detached. The work is
                    // queued on the dispatcher, so it runs after OnParentSet returns, and the
                    // activity flag is raised around the short delay and the column build.
                    Application.Current.Dispatcher.Dispatch(async () =>
                    {
                        vm.IsActivityInProgres = true;
                        await Task.Delay(30);
                        DataGridInit();
                        vm.IsActivityInProgres = false;
                    });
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
            try
            {
                vm.IsCustomerDraftView = false;
                itemDataGrid.SelectionChanged -= vm.ItemDataGrid_SelectionChanged;
                itemDataGrid.Commands.Clear();
                // After this the list is empty until it is filled again on a later appearance.
                vm.GridPropertyList.Clear();
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public class DraftCustomerViewLMDCommand : DataGridCommand
        {
            public DraftCustomerViewLMDCommand()
            {
                this.Id = DataGridCommandId.LoadMoreData;
            }

            /// <summary>
            /// Always allows execution; whether more rows are fetched is decided inside Execute.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                return true;
            }

            public async override void Execute(object parameter)
            {
                try
                {

                    var context = parameter as LoadOnDemandContext;

                    var viewModel = this.Owner.BindingContext as CustomerAccountViewModel;
                    // Nothing is loaded when the grid passes no parameter or the view model's
                    // itemLoadMoreItem flag is false.
                    if (parameter == null || !viewModel.itemLoadMoreItem)
                    {
                        return;
                    }
                    // The indicator stays visible through the 300 ms pause and the call that
                    // appends more drafts to CustomerDraftList.
                    context.ShowLoadOnDemandLoadingIndicator();
                    await Task.Delay(300);
                    viewModel.GetMoreDraftCustomer(viewModel.CustomerDraftList);
                    context.HideLoadOnDemandLoadingIndicator();
                }
                catch (Exception ex)
                {
                    BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                }
            }
        }
    }
