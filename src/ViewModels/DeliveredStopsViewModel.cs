/*
 * Pages delivered stops for the mapped driver into a bound collection, one batch at a time.
 * ReloadData clears the list and resets the paging counters, then loads the first batch. Later
 * calls to GetMoreItems fetch the next slice. The shared counters track the next batch to load and
 * whether another one may exist. IsVisibleNoData is raised only when the very first batch is
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using BelraTro.Models;
using BelraTro.Services;
using static BelraTro.MainLib;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Reflection;

namespace BelraTro.ViewModels;

public partial class DeliveredStopsViewModel : BBaseViewModel
{
    [ObservableProperty]
    ObservableCollection<StopsGridProperty> deliveredStops;

    public DeliveredStopsViewModel()
    {
        SetDynamicProperty("DeliveredStopView", "DeliveredStopViewGrid", "");
    }

    public async void ReloadData()
    {
        try
        {
            if (DeliveredStops == null)
            {
                DeliveredStops = new ObservableCollection<StopsGridProperty>();
            }

            if (DeliveredStops != null)
            {
                DeliveredStops.Clear();
            }

            // These resets must come before GetMoreItems, which reads currentCount to work out its
            // skip offset.
            loadedItemCount = 0;
            currentCount = 0;
            itemLoadMoreItem = true;
            IsVisibleNoData = false;
            GetMoreItems(DeliveredStops);
            await SetPending();

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
        }
    }

    public void GetMoreItems(ObservableCollection<StopsGridProperty> mainItemList)
    {
        if (mainItemList == null)
        {
            mainItemList = new ObservableCollection<StopsGridProperty>();
        }

        IEnumerable<StopsGridProperty> lstItem = null;
        try
        {
            int skip = 0;
            if (currentCount > 0)
            {
                // With batchCount 20, the first call skips 0, the second skips 20 and the third
                // skips 40.
                skip = currentCount * batchCount;
            }

            lstItem = objRadius360XQuery.GetDeliveredStops(skip, batchCount, Radius360XGlobal.MapedDriverId);

            foreach (var item in lstItem)
            {
                // Sums OrderQty over the order's lines and formats it with group separators, so
                // with displayRoundudDigit 2 a sum of 1234.5 becomes "1,234.50".
                item.TotalSOQty = objRadius360XQuery.GetTotalQty(item.SalesOrderSupId, "DeliveredStopsView").Sum(x => x.OrderQty).ToString($"N{Radius360XGlobal.displayRoundudDigit}");

                mainItemList.Add(item);
            }

            // A full batch means more rows may follow, so itemLoadMoreItem stays true; a short
            // batch marks the end.
            if (lstItem != null && batchCount == lstItem.Count())
            {
                loadedItemCount += batchCount;
            }
            else
            {
                if (skip == 0 && lstItem.Count() <= 0)
                {
                    IsVisibleNoData = true;
                }

                loadedItemCount += lstItem.Count();

                itemLoadMoreItem = false;
            }
            // Advances on every successful call, short batches included, so the next skip moves
            // past this slice.
            currentCount++;

        }
        catch (Exception ex)
        {
            AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
        }
    }
}
