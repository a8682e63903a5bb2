/*
 * Shows unsent orders in a data grid whose columns come from the view model's property list, and
 * opens the new-order page for a picked row. The constructor binds a new view model and queues the
 * column setup on the dispatcher. OnAppearing and OnDisappearing form a pair: the first attaches
 * the selection handler and grid command, loads data and restores the binding; the second undoes
 * each of these. The hosting OrdersView is found three levels up the visual tree, cached, and its
 * busy flag is set around loading and navigation.
 */
using System;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using BelraTro.CustomControls;
using BelraTro.ViewModels;
using BelraTro.Helpers.Commands;
using System.Reflection;
using BelraTro.Views;

namespace BelraTro
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnsentOrderView : ContentView
    {
        /// <summary>
        /// Kept in a field so OnAppearing can restore the binding after OnDisappearing sets
        /// BindingContext to null.
        /// </summary>
        UnsetOrderViewModel vm;
        DynamicGrid dynamicGrid;
        OrdersView parentView;
        public UnsentOrderView()
        {
            try
            {
                InitializeComponent();
                dynamicGrid = new DynamicGrid();
                BindingContext = vm = new UnsetOrderViewModel();
                // Queued rather than run inline, so the columns are set up only after the
                // constructor has returned.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    DataGridInit();
                });
            }
            catch (Exception ee) { BaseViewModel.AppErrorLogs(ee, "UnsentOrderView", System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        protected override void OnParentSet()
        {
            base.OnParentSet();
            try
            {
            }
            catch (Exception ee) { BaseViewModel.AppErrorLogs(ee, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name); }
        }

        private void DataGridInit()
        {
            try
            {
                dynamicGrid.SetGridColumn(itemDataGrid, vm.GridPropertyList);
            }
            catch (Exception err) { BaseViewModel.AppErrorLogs(err, "UnsentOrderView", System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }
        private async void ItemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
        {
            try
            {
                if (parentView == null)
                {
                    // The cast expects the third ancestor to be an OrdersView; any other layout
                    // throws here and the catch logs it.
                    parentView = (OrdersView)((VisualElement)this).Parent.Parent.Parent;
                }
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    parentView.IsActivityInProgres = true;
                });

                // Only the first newly selected row counts; with no added row, or an item that is
                // not a CustomerGridProperty, the method only clears the busy flag.
                var item = e.AddedItems?.FirstOrDefault();
                if (item is CustomerGridProperty griP)
                {
                    await Task.Delay(10);
                    var navigationParameter = new Dictionary<string, object>
                        {
                            { "GriP", griP }  //this parameter would be passed to NewOrderView
                        };
                    parentView.unsentOrderView = null;
                    await Shell.Current.GoToAsync(nameof(NewOrderView), navigationParameter);
                }
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    parentView.IsActivityInProgres = false;
                });
            }
            catch (Exception ee)
            {
                BaseViewModel.AppErrorLogs(ee, "UnsentOrderView", System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public void OnAppearing()
        {
            try
            {
                if (parentView == null)
                {
                    parentView = (OrdersView)((VisualElement)this).Parent.Parent.Parent;
                }
                parentView.IsActivityInProgres = true;
                Task.Delay(30);
                if (BindingContext == null)
                    BindingContext = vm;
                // Paired with the removal in OnDisappearing; a second OnAppearing without it in
                // between would attach the handler twice.
                itemDataGrid.SelectionChanged += ItemDataGrid_SelectionChanged;
                vm.LoadData();
                // A new command instance is added on each appearance, and OnDisappearing clears
                // the collection so they do not pile up.
                itemDataGrid.Commands.Add(new UnsentOrderViewLMDCommand());
                parentView.IsActivityInProgres = false;

            }
            catch (Exception ee)
            {
                BaseViewModel.AppErrorLogs(ee, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name);
            }

        }
        public void OnDisappearing()
        {
            try
            {
                itemDataGrid.SelectionChanged -= ItemDataGrid_SelectionChanged;
                itemDataGrid.Commands.Clear();
                // The list is set to null below, so a second call before data is loaded again
                // finds it null and skips this step.
                if (vm.UnsentOrderList != null)
                {
                    vm.UnsentOrderList.Clear();
                    vm.UnsentOrderList = null;
                }
                BindingContext=null;
            }
            catch (Exception ee)
            {
                BaseViewModel.AppErrorLogs(ee, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name);
            }

        }
    }
}
