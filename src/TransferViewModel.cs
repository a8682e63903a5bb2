/*
 * Drives a transfer screen with two independently paged lists: transfers filtered by search text,
 * and the line items of one selected transfer. Each list has a reload method that clears its
 * collection, resets its paging counters and fetches the first batch. A get-more method then
 * appends the next batch from objRadius360XQuery and advances the page counter. The transfer list
 * keeps its paging state in base-class counters, while line items use the p-prefixed fields here.
 * Line items are loaded for TansferModel, so it must be set before SetViewDynamicProperty or
 * ReloadMoreTansferLineItems runs.
 */
using BelraTro.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;

namespace BelraTro
{
    public partial class TransferViewModel : BBaseViewModel
    {
        #region Properties
        [ObservableProperty]
        ObservableCollection<TransferStopGridProperty> tansferList;

        [ObservableProperty]
        ObservableCollection<TransferStopGridProperty> trfOrderDetails;

        [ObservableProperty]
        List<MasterGridCustom> orderDetailsPropertyList;

        [ObservableProperty]
        TransferStopGridProperty tansferModel;

        [ObservableProperty]
        bool isVisibleLineItemNoData;

        /// <summary>
        /// Paging state for the line-item list only, kept apart from the base-class counters so the
        /// two lists page independently; ReloadMoreTansferLineItems resets all three.
        /// </summary>
        public int pCurrentCount = 0;
        public int pLoadedItemCount = 0;
        /// <summary>
        /// Cleared once a short batch shows that no further line items remain.
        /// </summary>
        public bool pItemLoadMoreItem;
        #endregion

        #region INITIALIZATION CODE
        public TransferViewModel()
        {
            // Passes the view and grid keys for the main transfer list; SetViewDynamicProperty
            // uses the same view key with the details grid key.
            SetDynamicProperty("TransferView", "TransferViewGrid", "");
        }
        #endregion

        #region COMMAND METHODS
        [RelayCommand]
        void Search(string sText)
        {
            // Stored before reloading because GetMoreItems reads SearchBarText as the query
            // filter, so each new search restarts from the first batch.
            SearchBarText = sText;
            try
            {
                ReloadGrid();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
               System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }
        #endregion

        #region PRIVATE METHODS

        public async void ReloadGrid()
        {
            if (TansferList == null)
                TansferList = new ObservableCollection<TransferStopGridProperty>();

            try
            {
                if (TansferList != null)
                    TansferList.Clear();

                // Zeroing the counters makes GetMoreItems compute a skip of zero, so the reload
                // starts at the first page instead of continuing after the previous results.
                loadedItemCount = 0;
                currentCount = 0;
                itemLoadMoreItem = true;
                IsVisibleNoData = false;
                GetMoreItems(TansferList);

                // Runs after the first batch is fetched; because it is awaited inside the try, its
                // exceptions are logged below.
                await SetPending();
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
               System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public void GetMoreItems(ObservableCollection<TransferStopGridProperty> mainItemList)
        {
            if (mainItemList == null)
                mainItemList = new ObservableCollection<TransferStopGridProperty>();

            List<TransferStopGridProperty> sList = null;
            try
            {
                // Without a mapped driver nothing is fetched and the counters stay unchanged, so
                // the list stays empty and the no-data flag is not raised.
                if (string.IsNullOrEmpty(Radius360XGlobal.MapedDriverId))
                {
                    return;
                }

                int skipCount = 0;

                if (currentCount > 0)
                {
                    // currentCount counts batches already fetched, so with a batch count of 20 the
                    // third call (currentCount 2) skips 40 rows.
                    skipCount = currentCount * batchCount;
                }

                sList = objRadius360XQuery.GetTransfered(skipCount, batchCount, SearchBarText);

                foreach (TransferStopGridProperty am in sList)
                {
                    mainItemList.Add(am);
                }

                // A full batch leaves paging enabled, while a short batch ends it. With 20 per
                // batch, 45 rows arrive as 20, 20 and 5, and the third call sets itemLoadMoreItem
                // to false with loadedItemCount at 45.
                if (sList != null && batchCount == sList.Count())
                {
                    loadedItemCount = loadedItemCount + batchCount;
                    IsVisibleNoData = false;
                }
                else
                {
                    // The no-data flag is raised only when the very first page is empty, not when
                    // a later page returns nothing after earlier rows were shown.
                    if (skipCount == 0 && sList.Count() <= 0)
                    {
                        IsVisibleNoData = true;
                    }

                    loadedItemCount = loadedItemCount + sList.Count();
                    itemLoadMoreItem = false;
                }

                // Advanced after every completed fetch, including the final short one, so the next
                // offset moves past it.
                currentCount++;
            }
            catch (Exception ex)
            {
                Logger.LogInfo("TodaysOrderForDeliveryViewModel", "TodaysOrderForDeliveryViewModel -" + ex.Message);
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
               System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public void ReloadMoreTansferLineItems()
        {
            if (TrfOrderDetails == null)
                TrfOrderDetails = new ObservableCollection<TransferStopGridProperty>();

            try
            {
                if (TrfOrderDetails != null)
                    TrfOrderDetails.Clear();

                pLoadedItemCount = 0;
                pCurrentCount = 0;
                pItemLoadMoreItem = true;
                IsVisibleLineItemNoData = false;

                GetMoreTansferLineItems(TrfOrderDetails);
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
               System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public void GetMoreTansferLineItems(ObservableCollection<TransferStopGridProperty> mainItemList)
        {
            if (mainItemList == null)
                mainItemList = new ObservableCollection<TransferStopGridProperty>();

            List<TransferStopGridProperty> sList = null;
            try
            {
                int skipCount = 0;

                // Same offset rule as the transfer list, driven by pCurrentCount.
                if (pCurrentCount > 0)
                {
                    skipCount = pCurrentCount * batchCount;
                }

                // Reads the selected transfer's order id; if TansferModel is null the exception is
                // logged and pCurrentCount does not advance.
                sList = objRadius360XQuery.GetTransferedLineItems(skipCount, batchCount, TansferModel.SalesOrderId);

                foreach (TransferStopGridProperty am in sList)
                {
                    mainItemList.Add(am);
                }

                if (sList != null && batchCount == sList.Count())
                {
                    pLoadedItemCount = pLoadedItemCount + batchCount;
                    IsVisibleLineItemNoData = false;
                }
                else
                {
                    // Shows the line-item no-data message only when the first page is empty.
                    if (skipCount == 0 && sList.Count() <= 0)
                    {
                        IsVisibleLineItemNoData = true;
                    }

                    pLoadedItemCount = pLoadedItemCount + sList.Count();
                    pItemLoadMoreItem = false;
                }

                pCurrentCount++;
            }
            catch (Exception ex)
            {
                Logger.LogInfo("TodaysOrderForDeliveryViewModel", "TodaysOrderForDeliveryViewModel -" + ex.Message);
                AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
               System.Reflection.MethodBase.GetCurrentMethod().Name, "");
            }
        }
        #endregion

        #region Set Dynamic Property View
        internal void SetViewDynamicProperty()
        {
            // Loads the column layout for the details grid before the line items are fetched.
            OrderDetailsPropertyList = new List<MasterGridCustom>(Radius360XGlobal.GetGridPropertyList("TransferView", "TransferViewDetailsGrid"));

            // The reload is queued on the UI dispatcher because it clears and refills
            // TrfOrderDetails, an observable collection that raises change notifications.
            Application.Current.Dispatcher.Dispatch(() =>
            {
                ReloadMoreTansferLineItems();
            });
        }
        #endregion
    }
}
