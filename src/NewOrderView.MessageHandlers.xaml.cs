/*
 * Three handlers refresh the order screen through its view model: one reloads the data directly,
 * one rebuilds the data grid while the activity flag is raised, and one may first offer to sync
 * the item and price-level tables from the server before reloading. They share the view model's
 * IsActivityInProgres and IsSyncRequre flags.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using BelraTro.CustomControls;
using BelraTro.Generics;
using BelraTro.Models;
using BelraTro.Services;
using BelraTro.ViewModels;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace BelraTro
{
    public partial class NewOrderView : MasterContentPage
    {     
        private async void WeakReferenceMessenger_Default_Registered2()
        {
            vm.IsActivityInProgres = true;
            await Task.Delay(30);
            DataGridInit();
            vm.IsActivityInProgres = false;
        }

        private async void WeakReferenceMessenger_Default_Registered1()
        {
            // The prompt appears only when a sync is flagged and a connection exists; every other
            // case skips straight to clearing the flag.
            if (vm.IsSyncRequre)
            {
                if (Radius360XGlobal.IsConnection())
                {
                    bool answer = await Shell.Current.DisplayAlert("Confirm", "Before you create an order, we recommend you to sync the data from server once, Please confirm", "Yes", "No");
                    if (answer)
                    {
                        vm.IsActivityInProgres = true;
                        await Task.Delay(100);
                        // Tables are synced only if this check returns true, and the activity flag
                        // is cleared either way.
                        var loginWithSuccess = HttpService.CheckProgramIdFromUserManagment(true).Result;
                        //Item ,PriceLevel ,PriceLevelPerItem ,ItemSite mapping tables
                        if (loginWithSuccess)
                            await UpdateDataCommon.SyncTables(new GenericItem[] { new Item(), new PriceLevel(), new PriceLevelPerItem(), new ItemSite() }, false);

                        vm.IsActivityInProgres = false;
                        // The reload runs on a thread-pool task that is not awaited, so this
                        // handler finishes without waiting for it.
                        var startNew = System.Threading.Tasks.Task.Run(() =>
                        {
                            vm.LoadData();
                        });
                    }
                }
            }

            // The flag is cleared on every path, including a declined prompt or no connection, so
            // this handler offers the sync only once.
            vm.IsSyncRequre = false;
        }

        private void WeakReferenceMessenger_Default_Registered()
        {
            vm.LoadData();
        }
    }
}
