/*
 * Serves an inventory grid that pages product rows in on demand for the selected inventory site,
 * and sorts them by quantity on hand. Choosing an InventorySite stores its ID and calls LoadData.
 * LoadData resets the paging counters, fetches the total row count, and builds a fresh
 * LoadOnDemandCollection. That collection then calls LoadMoreItems for each batch. Each fetched
 * row gets its available quantity and price filled in before it reaches the grid. The two sort
 * commands swap which sort icon is visible and apply a QuantityOnHand sort to the grid passed in.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Reflection;
using BelraTro.Models;
using Telerik.Maui.Controls.Compatibility;
using Telerik.Maui.Controls.Compatibility.Common;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro;

public class ProductDetailsViewModel : BaseViewModel
{
    LoadOnDemandCollection<InventoryGridProperty> productDetails;
    ObservableCollection<GridFilter> gridFilterList = new ObservableCollection<GridFilter>();
    GridFilter gridFilter = new GridFilter();
    ObservableCollection<InventorySite> inventorySites = new ObservableCollection<InventorySite>();
    InventorySite inventorySite = new InventorySite();
    string inventorySiteId;
    /// <summary>
    /// Only the up icon starts visible, and each sort command flips the pair so one icon shows at a
    /// time.
    /// </summary>
    bool isVisibleSortup = true, isVisibleSortdown;
    public ProductDetailsViewModel()
    {
        SmalltoLargeCommand = new Command<RadDataGrid>(SmalltoLargeExecute);
        LargetoSmallCommand = new Command<RadDataGrid>(LargetoSmallExecute);
    }
    void ItemCount()
    {
        try
        {
            //Item Count 
             itemCount = objRadius360XQuery.GetInventories(0, 0, SearchBarText, this.GridFilter?.FilterColumnId, "", true, InventorySiteId).Count();
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(ProductDetailsViewModel), MethodInfo.GetCurrentMethod().Name);
        }
    }
    public LoadOnDemandCollection<InventoryGridProperty> ProductDetails
    {
        get { return productDetails; }
        set { SetProperty(ref productDetails, value); }
    }
    public string InventorySiteId
    {
        get { return inventorySiteId; }
        set { SetProperty(ref inventorySiteId, value); }
    }
    public ObservableCollection<GridFilter> GridFilterList
    {
        get { return gridFilterList; }
        set { SetProperty(ref gridFilterList, value); }
    }
    public GridFilter GridFilter
    {
        get { return gridFilter; }
        set { SetProperty(ref gridFilter, value); }
    }
    public ObservableCollection<InventorySite> InventorySites
    {
        get { return inventorySites; }
        set { SetProperty(ref inventorySites, value); }
    }
    public InventorySite InventorySite
    {
        get { return inventorySite; }
        set
        {
            // SetProperty runs first, so bindings see the new site before the reload starts. A
            // null value changes the selection but keeps InventorySiteId and the loaded rows.
            SetProperty(ref inventorySite, value);
            try
            {
                if (value != null)
                {
                    InventorySiteId = value.ID;
                    LoadData();
                }
            }
            catch (Exception ex)
            {
                AppErrorLogs(ex, nameof(ProductDetailsViewModel), MethodInfo.GetCurrentMethod().Name);
            }
        }
    }
    public bool IsVisibleSortup
    {
        get { return isVisibleSortup; }
        set { SetProperty(ref isVisibleSortup, value); }
    }
    public bool IsVisibleSortdown
    {
        get { return isVisibleSortdown; }
        set { SetProperty(ref isVisibleSortdown, value); }
    }
    public Command SmalltoLargeCommand { get; set; }
    public Command LargetoSmallCommand { get; set; }
    private void SmalltoLargeExecute(RadDataGrid rdg)
    {
        try
        {
            if (IsVisibleSortup)
            {
                IsVisibleSortup = false;

            }
            IsVisibleSortdown = true;
            // Passes 0 as the direction argument, while LargetoSmallExecute passes 1 for the same
            // column.
            objRadius360XQuery.SortDescriptors(rdg, 0, "QuantityOnHand");
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(ProductDetailsViewModel), MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void LargetoSmallExecute(RadDataGrid rdg)
    {
        try
        {
            if (IsVisibleSortdown)
            {
                IsVisibleSortdown = false;

            }
            IsVisibleSortup = true;
            objRadius360XQuery.SortDescriptors(rdg, 1, "QuantityOnHand");
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(ProductDetailsViewModel), MethodInfo.GetCurrentMethod().Name);
        }
    }

    private void SearchExecute(object obj)
    {
        if (this.GridFilter != null && !string.IsNullOrEmpty(this.GridFilter.FilterColumnId))
        {
            LoadData();
        }
    }

    public void LoadData()
    {
        try
        {
            if (ProductDetails != null)
            {
                // Clears the old collection so a grid still bound to it drops its rows before the
                // property is replaced.
                ProductDetails.Clear();
            }
            loadedItemCount = 0;
            currentCount = 0;
            // Must run before the collection is built, because LoadMoreItems stops once
            // loadedItemCount reaches itemCount.
            ItemCount();

            ProductDetails = new LoadOnDemandCollection<InventoryGridProperty>(LoadMoreItems);
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, nameof(ProductDetailsViewModel), MethodInfo.GetCurrentMethod().Name);

        }
    }
    [Obsolete]
    private IEnumerable LoadMoreItems(CancellationToken arg)
    {
        IEnumerable<InventoryGridProperty> itemsCol = null;
        try
        {
            // Returning null tells the collection that no more items are available, which ends
            // on-demand loading.
            if (this.loadedItemCount >= this.itemCount)
            {
                return null;
            }
            else
            {
                var oSkip = 0;
                if (currentCount > 0)
                {
                    // Pages are counted from zero. With batchCount 20 and currentCount 2, the call
                    // skips 40 rows and fetches rows 41 to 60.
                    oSkip = currentCount * batchCount;
                }

                itemsCol = objRadius360XQuery.GetInventories(oSkip, batchCount, SearchBarText, this.GridFilter?.FilterColumnId, "", false, InventorySiteId);

                foreach (var itm in itemsCol)
                {
                    // Each row in the batch costs one allocation query here and one price query
                    // below.
                    itm.AvailableQty = objRadius360XQuery.GetAllocatedQty(itm.ItemId, "", itm.QuantityOnHand, itm.QuantityOnSalesOrders,itm.ReserveQty);


                    var result = objRadius360XQuery.GetPriceByItemId(itm.ItemId);
                    if (result != null)
                    {
                        // With ENABLE_FAMILY_AUTOMATION on, the row gets both CPrice and SPrice.
                        // Otherwise only Rate is set, from CustomPrice. If no price record is
                        // found, all three keep their fetched values.
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                        {
                            itm.CPrice = result.CustomPrice;
                            itm.SPrice = result.SPrice;
                        }
                        else
                        {
                            itm.Rate = result.CustomPrice;
                        }
                    }
                }

                // A short batch adds only its real size. With batchCount 20, a last page of 7 rows
                // turns 40 into 47, so the next call returns null once 47 reaches itemCount.
                if (itemsCol != null && batchCount == itemsCol.Count())
                {
                    this.loadedItemCount += batchCount;
                }
                else
                {
                    this.loadedItemCount += itemsCol.Count();
                }
                this.currentCount++;

                // The posted work runs later on the main thread, so this method returns its batch
                // without waiting for the 500 ms delay.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    Logger.LogInfo(nameof(ItemsViewModel), $"{nameof(ItemsViewModel)} LoadMoreItems."
                        + "await Task.Delay(500);");
                    await Task.Delay(500);
                });

            }
        }
        catch (Exception ex)
        {
            Logger.LogInfo(nameof(ItemsViewModel), $"{nameof(ItemsViewModel)} -" + ex.Message);
            AppErrorLogs(ex, nameof(ProductDetailsViewModel), MethodInfo.GetCurrentMethod().Name);
        }
        // Counters advance only when the batch finishes. If an exception occurs, whatever itemsCol
        // holds is returned: null, or rows that may be only partly priced.
        return itemsCol;
    }
}
