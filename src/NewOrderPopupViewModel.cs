/*
 * Builds the data behind a product popup opened from a new-order grid row, filling exactly one
 * bindable collection, picked by the row's PopupType. The constructor does all the loading once,
 * through SetItemSource, which reads from the shared query object and client-option flags. It
 * covers inventory sites with available quantities, price levels, related units of measure, or
 * product details. The setters raise change notifications so a bound view sees a reassigned
 * collection. Any exception during loading is logged, and the properties keep whatever was
 * assigned before the failure.
 */
namespace BelraTro
{
    using CommunityToolkit.Mvvm.ComponentModel;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reflection;

    class NewOrderPopupViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts as an empty collection so a bound list shows nothing, rather than null, when its
        /// popup branch is not taken or finds no data.
        /// </summary>
        ObservableCollection<InventorySiteMod> itemSites = new ObservableCollection<InventorySiteMod>();
        ObservableCollection<UomMod> unitOfMeasures = new ObservableCollection<UomMod>();
        ObservableCollection<PriceLevelPerItemModel> priceLevelPerItems = new ObservableCollection<PriceLevelPerItemModel>();
        private string productDet;
        ObservableCollection<ItemGridProperty> itemDetails = new ObservableCollection<ItemGridProperty>();
        private bool isVisibleNoDataOnProductDescriptionPopup;

        #endregion

        public NewOrderPopupViewModel(NewOrderGridProperty item)
        {
            // All loading happens here in the constructor; nothing reloads the collections later,
            // so a changed row needs a new view model.
            SetItemSource(item);
        }

        private void SetItemSource(NewOrderGridProperty item)
        {
            try
            {
                // Joins Name and Column3 with " - " only when both are present: Name "A1" and
                // Column3 "Widget" give "A1 - Widget", and Column3 alone gives "Widget".
                ProductDet = "";
                if (!string.IsNullOrEmpty(item.Name))
                {
                    ProductDet = ProductDet + item.Name;
                }

                if (!string.IsNullOrEmpty(item.Column3))
                {
                    ProductDet = ProductDet + (string.IsNullOrEmpty(item.Name) ? item.Column3 : " - " + item.Column3);
                }

                if (item.PopupType == "InventorySitePopup")
                {
                    var lstInventoryWarehouses = new ObservableCollection<InventorySiteMod>(objRadius360XQuery.GetInventoryWarehouses(item.ItemId, ""));
                    // When the sales-rep site map option is on, the sites are cut down to those
                    // mapped to the current sales rep. If the rep has no map rows, no filtering is
                    // done. If the rep has rows but none match, the list becomes empty and
                    // ItemSites stays empty.
                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_SALES_REP_INVENTORYSITE_MAP))
                    {
                        var lstSalesRapMap = MainDefinitions.SalesRepInventorySiteMapDB.GetItemsFromIdOfField("SalesRepId", objRadius360XQuery.GetSalesRep().ID);
                        if (lstSalesRapMap.Any())
                        {
                            var lstSalesRapMapSite = lstSalesRapMap.Select(x => x.InventorySiteId).ToList();
                            var checkData = lstInventoryWarehouses.Where(x => lstSalesRapMapSite.Contains(x.InventorySiteId));
                            lstInventoryWarehouses = new ObservableCollection<InventorySiteMod>(checkData);
                        }
                    }

                    if (lstInventoryWarehouses != null && lstInventoryWarehouses.Count > 0)
                    {
                        var lstInventoryWarehousesAll = new ObservableCollection<InventorySiteMod>();
                       
                        foreach (var item1 in lstInventoryWarehouses)
                        {
                            var allocatedQty = objRadius360XQuery.GetAllocatedQty(item.ItemId, item.CustomerId, item1.QuantityOnHand, item1.QuantityOnSalesOrders, item1.ReserveQty);
                            // Converts the allocated quantity into the row's unit of measure. For
                            // example, 24 allocated with a ratio of 12 gives 2, rounded to
                            // roundUpDigit places.
                            item1.AvailableQty = Math.Round(allocatedQty / item.UnitOfMeasureRatio, Radius360XGlobal.roundUpDigit);
                            item1.Sku = item.Name;
                            item1.ProductName = item.Column3;
                            item1.ProductDesc = item.Column4;
                            lstInventoryWarehousesAll.Add(item1);
                        }

                        // The synthetic "any site" row is only considered inside this block, so it
                        // is added only after at least one real site survived the filter. It is
                        // appended last.
                        if (objRadius360XQuery.IsDefaultSelAnyWareHouse())
                        {
                            InventorySiteMod objInventorySiteMod = null;
                            var objInventorySite = objRadius360XQuery.GetAnyWareHouse();
                            if (objInventorySite != null)
                            {
                                objInventorySiteMod = objRadius360XQuery.GetInventoryAnyWarehouses(item.ItemId)?.FirstOrDefault();
                                if (objInventorySiteMod != null)
                                {
                                    var item1 = new InventorySiteMod();
                                    var allocatedQty = objRadius360XQuery.GetAllocatedQty(item.ItemId, item.CustomerId, objInventorySiteMod.QuantityOnHand, objInventorySiteMod.QuantityOnSalesOrders, objInventorySiteMod.ReserveQty);
                                    item1.AvailableQty = Math.Round(allocatedQty / item.UnitOfMeasureRatio, Radius360XGlobal.roundUpDigit);
                                    item1.Sku = item.Name;
                                    // This row takes FullName and Description for its product
                                    // text, whereas the per-site rows above take Column3 and
                                    // Column4.
                                    item1.ProductName = item.FullName;
                                    item1.ProductDesc = item.Description;
                                    // Both the site and its display name come from the
                                    // client-option data for the default any-site selection, while
                                    // the Id comes from GetAnyWareHouse.
                                    item1.InventorySite = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE);
                                    item1.InventorySiteName = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE);
                                    item1.InventorySiteId = objInventorySite.ID;
                                    lstInventoryWarehousesAll.Add(item1);
                                }

                            }
                        }
                        ItemSites = new ObservableCollection<InventorySiteMod>(lstInventoryWarehousesAll);
                    }
                }
                else if (item.PopupType == "PriceListPopUp")
                {
                    var lstpriceLavel = objRadius360XQuery.GetPriceLevelPerItemByItemId(item.ItemId, item.SalesPrice, item.UnitOfMeasureRatio, "", 0d);

                    if (lstpriceLavel != null && lstpriceLavel.Count() > 0)
                    {
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                        {
                            // Sorts price levels by their Name parsed as a number. A Name that is
                            // not numeric makes double.Parse throw, which is caught below, and
                            // PriceLevelPerItems is left unchanged.
                            lstpriceLavel = lstpriceLavel.OrderBy(x => double.Parse(x.Name)).ToList();
                            if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
                            {
                                // Mutates each model in place after sorting, so the order follows
                                // the original numbers. The Name becomes that number divided by
                                // ItemCount and rounded, and PriceLavelPrice is rebuilt from it.
                                // For example, Name "24" with ItemCount 12 gives "2", then "2- $"
                                // plus CustomPrice. Math.Round rounds halves to even, so 30/12 =
                                // 2.5 becomes "2".
                                lstpriceLavel = lstpriceLavel.Select(model => { model.Name= Math.Round((double.Parse(model.Name) / item.ItemCount)).ToString(); model.PriceLavelPrice= model.Name + "- $"+ model.CustomPrice; return model; }).ToList();

                            }
                        }
                        PriceLevelPerItems = new ObservableCollection<PriceLevelPerItemModel>(lstpriceLavel);
                    }
                }
                else if (item.PopupType == "UnitOfMeasurePopup")
                {
                    var ObsUomMod = new ObservableCollection<UomMod>();
                    // The two calls differ only in the final flag. Results from the false call
                    // come first in the list, followed by those from the true call, and either may
                    // add nothing.
                    var lstUoMs = objRadius360XQuery.GetConvertedRelatedUOMs(item.ItemId, item.RelatedUnitOfMeasureId, item.Column5, item.UnitOfMeasureRatio, (decimal)item.ActualRate, (decimal)item.Quantity, (decimal)item.Rate, false);
                    if (lstUoMs != null && lstUoMs.Count > 0)
                    {
                        foreach (var item1 in lstUoMs)
                        {
                            ObsUomMod.Add(item1);
                        }                       
                    }
                        
                    var listUomModSellingPriceList = objRadius360XQuery.GetConvertedRelatedUOMs(item.ItemId, item.RelatedUnitOfMeasureId, item.Column5, item.UnitOfMeasureRatio, (decimal)item.ActualRate, (decimal)item.Quantity, (decimal)item.Rate, true);
                    if (listUomModSellingPriceList != null && listUomModSellingPriceList.Count > 0)
                    {
                        foreach (UomMod spItem in listUomModSellingPriceList)
                        {
                            ObsUomMod.Add(spItem);
                        }                        
                    }
                        
                    // Assigned even when both calls returned nothing, which replaces any earlier
                    // list with an empty one.
                    UnitOfMeasures = new ObservableCollection<UomMod>(ObsUomMod);
                }
                else if (item.PopupType == "ProductDescriptionPopup")
                {
                    // Looks up the row's item for its site. The rate, available quantity and
                    // prices are then copied from the grid row so the popup shows the order's
                    // current values instead of the stored ones.
                    var objItem = objRadius360XQuery.GetItems(0, 1, "", SearchBar, "", false,item.InventorySiteId,item.InventorySite, item.ItemId, 0, null, false);
                    if (objItem != null && objItem.Count > 0)
                    {
                        objItem[0].Rate = item.Rate;
                        objItem[0].AvailableQty = item.AvailableQty;
                        objItem[0].SPrice = item.SPrice;
                        // CPrice gets the row's Rate, the same value as Rate above.
                        objItem[0].CPrice = item.Rate;
                        IsVisibleNoDataOnProductDescriptionPopup = false;
                        // Only the first result is patched with the row values, but every returned
                        // item goes into ItemDetails.
                        ItemDetails = new ObservableCollection<ItemGridProperty>(objItem);
                    }
                    else
                    {
                        // Signals the popup to show its no-data state when the lookup returns
                        // nothing.
                        IsVisibleNoDataOnProductDescriptionPopup = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure under this class and method name and swallows it, so
                // construction never throws and the popup opens with partial or empty data.
                AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        #region Property
        public ObservableCollection<InventorySiteMod> ItemSites
        {
            get { return itemSites; }
            set { SetProperty(ref itemSites, value); }
        }

        public ObservableCollection<UomMod> UnitOfMeasures
        {
            get { return unitOfMeasures; }
            set { SetProperty(ref unitOfMeasures, value); }
        }

        public ObservableCollection<PriceLevelPerItemModel> PriceLevelPerItems
        {
            get { return priceLevelPerItems; }
            set { SetProperty(ref priceLevelPerItems, value); }
        }
        public string ProductDet
        {
            get { return productDet; }
            set { SetProperty(ref productDet, value); }
        }
        public ObservableCollection<ItemGridProperty> ItemDetails
        {
            get { return itemDetails; }
            set { SetProperty(ref itemDetails, value); }
        }

        public bool IsVisibleNoDataOnProductDescriptionPopup
        {
            get { return isVisibleNoDataOnProductDescriptionPopup; }
            set { SetProperty(ref isVisibleNoDataOnProductDescriptionPopup, value, "IsVisibleWareHouse"); }
        }

        #endregion
    }
}
