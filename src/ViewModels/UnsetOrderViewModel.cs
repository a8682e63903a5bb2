/*
 * Keeps a paged list of unsent orders for a view. LoadData empties the list and resets the paging
 * counters, then GetMoreItems reads one batch through objRadius360XQuery, starting at
 * loadedItemCount, and appends it. A full batch sets itemLoadMoreItem so that another call can
 * fetch the next page; a short batch clears it. An empty first page shows the no-data flag.
 * Image_Clicked removes a confirmed row from both the list and the store, and lowers
 * loadedItemCount so the next offset still lines up with the stored rows.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using static Microsoft.Maui.ApplicationModel.Permissions;
using Microsoft.Maui.Controls.Compatibility;
using System.Reflection;
using System.Collections.ObjectModel;

namespace BelraTro.ViewModels
{
	public partial class UnsetOrderViewModel : BBaseViewModel
	{
        [ObservableProperty]
        bool isVisibleNoData;

        [ObservableProperty]
        ObservableCollection<CustomerGridProperty> unsentOrderList;

        public UnsetOrderViewModel()
		{
			// A failure while setting up the grid is logged, so the view model is still created.
			try
			{
                SetDynamicProperty("UnsentOrders","UnsentOrdersGrid", "");
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "UnsetOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public async void LoadData()
        {
            try
            {
                if(UnsentOrderList==null)
                    UnsentOrderList = new ObservableCollection<CustomerGridProperty>();
                if(UnsentOrderList!=null)
                    UnsentOrderList.Clear();
                // Resetting both counters makes the next GetMoreItems read from offset zero, which
                // is also the only case where an empty result shows the no-data flag.
                loadedItemCount = 0;
                currentCount = 0;
                IsVisibleNoData = false;
                GetMoreItems(UnsentOrderList);
            }
            catch (Exception ex)
			{
                AppErrorLogs(ex, "UnsetOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public void GetMoreItems(ObservableCollection<CustomerGridProperty> mainItemList)
        {
            if (mainItemList == null)
            {
                mainItemList = new ObservableCollection<CustomerGridProperty>();
            }
            List<CustomerGridProperty> itemList = null;
            try
            {
                int loadCount = 0;

                if (currentCount > 0)
                {
                    // The offset skips the rows already fetched and still present; with batchCount
                    // 20, after two full batches it reads from row 40.
                    loadCount = loadedItemCount;
                }
                itemList = objRadius360XQuery.GetUnsentOrderItem(loadCount, batchCount, false);
               
                foreach (var item in itemList)
                {
                    mainItemList.Add(item);
                }
                // With batchCount 20, a page of 20 rows adds 20 to the offset and allows another
                // fetch; a page of 7 adds 7 and ends paging.
                if (itemList!=null && batchCount == itemList.Count())
                {
                    loadedItemCount += batchCount;
                    itemLoadMoreItem = true;
                }
                else
                {
                    if (loadCount == 0 && itemList.Count() <= 0)
                    {
                        IsVisibleNoData = true;
                    }
                    loadedItemCount += itemList.Count();
                    itemLoadMoreItem = false;
                }
                if (itemList != null)
                {
                    // Clearing the batch list is fine because its rows were already copied into
                    // mainItemList.
                    itemList.Clear();
                    itemList = null;
                }
                currentCount++;
            }
            catch (Exception ex)
            {
                Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + ex.Message);
                AppErrorLogs(ex, "UnsetOrderViewModel", MethodBase.GetCurrentMethod().Name, "");
            }
        }

        internal async void Image_Clicked(View sender)
        {
            var mod = (sender as View).BindingContext as CustomerGridProperty;
            if (mod != null)
            {
                // Nothing changes unless the user answers Yes.
                var resDailog = await Shell.Current.DisplayAlert("Alert!", "Are you sure, you want to delete?", "Yes", "No");
                if (resDailog)
                {
                    // Removing the row from the collection updates the bound view at once; the
                    // store delete then follows by Id.
                    UnsentOrderList.Remove(mod);
                    objRadius360XQuery.DeleteSOAndSOItems(mod.Id);
                    loadedItemCount--;
                }
            }
        }
    }
}
