/*
 * Turns products picked in the order grid, or a customer's order guide, into line items on that
 * customer's unsent sales order, which is the one stored with Stage 0. Both entry points first
 * load or create that order header and save it, then attach line items to its ID. SaveDataToUnsent
 * resolves a warehouse and a price level for each product in C# and saves lines one by one.
 * SaveDataToUnsentFromOrderGuid builds a single INSERT ... SELECT that makes every order-guide
 * line in SQLite. GetInventorySiteId and GetInventoryWarehouses choose the warehouse for the
 * per-product path, and GetPriceLevelId supplies a correlated subquery text to the bulk insert.
 */
using static BelraTro.MainDefinitions;
using static BelraTro.MainLib;
using BelraTro.Models;
using BelraTro.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        /// <summary>
        /// Saves each grid product as a line on the customer's Stage 0 order, reusing that order
        /// when it exists, so repeated calls add lines to the same header. The order header is
        /// saved before any line, and totals are recalculated only after the loop. Any exception is
        /// logged and swallowed, so the header and any lines already saved stay stored.
        /// </summary>
        internal void SaveDataToUnsent(List<NewOrderGridProperty> products, string customerId, string salesRepCustomerRelationId, bool isOrderGuide, string priceLavelId, string inventorySiteId = "", string inventorySiteName = "", bool isConfirm = false, int ordType = 1, bool isAddItem = false)
        {
            try
            {
                // Looks up the customer's existing unsent order; a null result or an empty ID
                // falls through to the new SalesOrder built on the next line.
                var salesOrder = SalesOrderDB.GetItemsFromIdOfTwoField("CustomerId", customerId, "Stage", "0")?.FirstOrDefault();

                SalesOrder itemSalesOrder = new SalesOrder();

                //Check order exist
                if (salesOrder != null && !string.IsNullOrEmpty(salesOrder.ID))
                {
                    //Set old order
                    itemSalesOrder = salesOrder;
                }

                itemSalesOrder.CustomerId = customerId;
                itemSalesOrder.SalesRepId = GetSalesRep()?.ID;
                itemSalesOrder.Stage = 0;
                itemSalesOrder.OrdType = ordType;
                itemSalesOrder.SyncPending = 0;
                itemSalesOrder.TimeModified = Radius360XGlobal.FormulateDate();
                itemSalesOrder.ConvertDates();
                // The header is saved first because each line item below copies itemSalesOrder.ID
                // as its SalesOrderId.
                SalesOrderDB.SaveItem(itemSalesOrder);


                foreach (var item in products)
                {


                    //Add Customer Order guide
                    if (isOrderGuide && CheckCustomerOrderGuide(itemSalesOrder.SalesRepId, item.ItemId) <= 0)
                    {
                        // With isOrderGuide set, the product is also added to the customer's order
                        // guide, but only when CheckCustomerOrderGuide returns zero or less for
                        // the rep and item.
                        SaveCustomerOrderGuide(salesRepCustomerRelationId, item.ItemId, item.UnitOfMeasureId);
                    }

                    InventorySiteMod warehouseResult = new InventorySiteMod();

                    //Get Default Warehouse
                    BelraTro.Models.InventorySite warehouse = new BelraTro.Models.InventorySite();

                    //Auto select Any Site

                    if (IsDefaultSelAnyWareHouse())
                    {
                        // With the any-site option on, the shared warehouse is used only when both
                        // its ID and its Name match the site passed in. In that case the line
                        // shows the client option text as the site name, not the warehouse Name.
                        // Any mismatch falls back to the per-item lookup.
                        warehouse = GetAnyWareHouse();

                        if (warehouse != null && warehouse.ID == inventorySiteId && warehouse.Name == inventorySiteName)
                        {
                            warehouseResult.InventorySiteName = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE);
                            warehouseResult.InventorySiteId = warehouse.ID;
                            warehouseResult.InventorySiteIdentifier = warehouse.Identifier;

                        }
                        else
                        {
                            warehouseResult = GetInventorySiteId(item.ItemId, inventorySiteId);
                        }
                    }

                    //Get Warehouse
                    if (warehouse == null || string.IsNullOrEmpty(warehouse.ID))
                    {
                        // Runs when the any-site lookup returned null or a warehouse with no ID.
                        // The per-item result then replaces whatever was set above.
                        warehouseResult = GetInventorySiteId(item.ItemId, inventorySiteId);
                    }

                    // A product for which no warehouse resolves gets no line item and raises no
                    // error; the loop simply moves on.
                    if (warehouseResult != null && !string.IsNullOrEmpty(warehouseResult.InventorySiteId))
                    {
                        SalesOrderLineItem saleOrdLineItem = new SalesOrderLineItem();

                        PriceLevelPerItemModel priceLvlPerItem = new PriceLevelPerItemModel();


                        // Adding an item prefers the customer's last sold price when order history
                        // is allowed. Only when no such price exists is the price level list
                        // consulted.
                        if (isAddItem)
                        {
                            //Get customer last sales price list per item
                            CustomerPriceMod customerPrice = null;
                            if (Radius360XGlobal.IsAllow(ClientOptionEnum.CUSTOMER_ORDER_HISTORY))
                            {
                                customerPrice = GetCustomerPriceList(customerId, GetSalesRep()?.ID, item.ItemId, "", "", "", 1)?.FirstOrDefault();
                            }

                            if (customerPrice == null)
                            {
                                var lstItems = GetPriceLevelPerItemByItemId(item.ItemId, item.Rate, item.UnitOfMeasureRatio, priceLavelId, item.SPrice);

                                if (lstItems != null && lstItems.Count > 0)
                                {
                                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                                    {
                                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
                                        {
                                            // Select changes the same model objects in place: each
                                            // range Name is divided by the item's ItemCount and
                                            // rounded, and the display text is rebuilt. Example:
                                            // Name "24" with ItemCount 12 becomes "2", and a
                                            // CustomPrice of 3.5 gives "2- $3.5".
                                            lstItems = lstItems.Select(model =>
                                            {
                                                model.Name = Math.Round(double.Parse(model.Name) / item.ItemCount).ToString();
                                                model.PriceLavelPrice = model.Name + "- $" + model.CustomPrice.ToString();
                                                return model;
                                            }).ToList();
                                        }

                                        // Sorting by numeric Name descending and then taking the
                                        // last match picks the entry with the smallest Name whose
                                        // PriceLevelId is not the all-zero value. Example: Names
                                        // 10, 5 and 1 keep "1" if it qualifies. Name must parse as
                                        // a double, or the exception goes to the outer catch.
                                        priceLvlPerItem = lstItems.OrderByDescending(x => double.Parse(x.Name)).LastOrDefault(x => x.PriceLevelId != "00000000-0000-0000-0000-000000000000");
                                    }
                                    else
                                    {
                                        priceLvlPerItem = lstItems.FirstOrDefault(x => x.PriceLevelId != "00000000-0000-0000-0000-000000000000");
                                    }


                                    if (priceLvlPerItem == null)
                                    {
                                        // When every entry carries the all-zero PriceLevelId, the
                                        // choice is left to GetPriceLevelItemByClientOption.
                                        priceLvlPerItem = GetPriceLevelItemByClientOption(lstItems);
                                    }
                                }
                            }

                            var uomRatio = 0.0;

                            if (customerPrice != null && GetUnitOfMeasureByItemId(item.ItemId, customerPrice.UnitOfMeasureId).Any())
                            {
                                // The customer's last sold price is per base unit and is scaled by
                                // the ratio of the customer's unit of measure, then rounded to
                                // GetItemTotalRoundUpDigit places. Example: 2.5 × ratio 12 = 30.
                                // The UOM lookup runs twice, and the ratio comes from its first
                                // row.
                                uomRatio = GetUnitOfMeasureByItemId(item.ItemId, customerPrice.UnitOfMeasureId).FirstOrDefault().Ratio;

                                saleOrdLineItem.UnitOfMeasureId = customerPrice.UnitOfMeasureId ?? "";
                                saleOrdLineItem.OverrideUOMSetId = customerPrice.OverrideUOMSetId ?? "";

                                // priceLvlPerItem is still the freshly constructed model here,
                                // because the price level lookup is skipped whenever customerPrice
                                // is found. Only PriceLevelId and CustomPrice are filled.
                                priceLvlPerItem.PriceLevelId = customerPrice.PriceLevelId;

                                priceLvlPerItem.CustomPrice = Math.Round(customerPrice.CustomerLastSoldPrice * uomRatio, GetItemTotalRoundUpDigit());
                            }
                            else
                            {

                                // Without a customer price, both the unit of measure and the
                                // override set take the grid item's UnitOfMeasureId.
                                saleOrdLineItem.UnitOfMeasureId = item.UnitOfMeasureId ?? "";
                                saleOrdLineItem.OverrideUOMSetId = item.UnitOfMeasureId ?? "";
                            }
                        }
                        else
                        {
                            // Without isAddItem, the grid row already carries a rate, so the price
                            // level whose CustomPrice equals item.Rate is chosen. Under family
                            // automation the list is fetched with an empty price level ID and
                            // item.SPrice, and the smallest-Name match wins.
                            List<PriceLevelPerItemModel> priceLevelPerItemList;
                            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                            {
                                priceLevelPerItemList = GetPriceLevelPerItemByItemId(item.ItemId, item.Rate, item.UnitOfMeasureRatio, "", item.SPrice);

                                if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
                                {
                                    priceLevelPerItemList = priceLevelPerItemList.Select(model =>
                                    {
                                        model.Name = Math.Round(double.Parse(model.Name) / item.ItemCount).ToString();
                                        model.PriceLavelPrice = model.Name + "- $" + model.CustomPrice.ToString();
                                        return model;
                                    }).ToList();
                                }

                                priceLvlPerItem = priceLevelPerItemList?.OrderByDescending(x => double.Parse(x.Name)).LastOrDefault(obj => obj.CustomPrice == item.Rate);
                            }
                            else
                            {
                                priceLevelPerItemList = GetPriceLevelPerItemByItemId(item.ItemId, item.Rate, item.UnitOfMeasureRatio, "");
                                priceLvlPerItem = priceLevelPerItemList?.FirstOrDefault(obj => obj.CustomPrice == item.Rate);
                            }
                            // No price level matched the rate. With family automation, the entry
                            // with the smallest Name is taken regardless of price; otherwise the
                            // entry whose ID equals the row's PriceLevelPerItemId is used.
                            if (priceLvlPerItem == null)
                            {
                                if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
                                {
                                    if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
                                    {
                                        priceLevelPerItemList = priceLevelPerItemList.Select(model =>
                                        {
                                            model.Name = Math.Round(double.Parse(model.Name) / item.ItemCount).ToString();
                                            model.PriceLavelPrice = model.Name + "- $" + model.CustomPrice.ToString();
                                            return model;
                                        }).ToList();
                                    }

                                    priceLvlPerItem = priceLevelPerItemList?.OrderByDescending(x => double.Parse(x.Name)).LastOrDefault();
                                }
                                else
                                {
                                    priceLvlPerItem = priceLevelPerItemList.Where(x => x.ID == item.PriceLevelPerItemId)?.FirstOrDefault();
                                }
                            }

                            saleOrdLineItem.UnitOfMeasureId = item.UnitOfMeasureId ?? "";
                            saleOrdLineItem.OverrideUOMSetId = item.UnitOfMeasureId ?? "";
                        }

                        //Save Sales Order Line Item
                        saleOrdLineItem.SalesOrderId = itemSalesOrder.ID;
                        saleOrdLineItem.ItemId = item.ItemId;

                        // Tax fields are copied only when sales tax is enabled. The code text is
                        // blanked when the row has no tax code ID, so a code never appears without
                        // its ID.
                        if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX))
                        {
                            saleOrdLineItem.SalesTaxCode = (string.IsNullOrEmpty(item.SalesTaxCodeId) ? "" : item.SalesTaxCode);
                            saleOrdLineItem.SalesTaxCodeId = item.SalesTaxCodeId;
                        }

                        saleOrdLineItem.SyncPending = 0;
                        saleOrdLineItem.Quantity = item.Quantity;
                        // Any IsFree value other than false is stored as the integer of
                        // jsonBool.True.
                        saleOrdLineItem.IsFree = (item.IsFree != false ? (int)jsonBool.True : (int)jsonBool.False);
                        // isConfirm marks the line with "2" instead of "0" in Other2, the same
                        // values the bulk insert writes.
                        saleOrdLineItem.Other2 = (isConfirm ? "2" : "0");

                        saleOrdLineItem.InventorySite = warehouseResult.InventorySiteName;
                        saleOrdLineItem.InventorySiteId = warehouseResult.InventorySiteId;
                        saleOrdLineItem.InventorySiteIdentifier = warehouseResult.InventorySiteIdentifier;

                        // When no price level was found, PriceLevelId, Rate and Amount keep the
                        // defaults of a new line item. Otherwise Amount = CustomPrice × Quantity,
                        // for example 3.5 × 4 = 14.
                        if (priceLvlPerItem != null)
                        {
                            saleOrdLineItem.PriceLevelId = priceLvlPerItem.PriceLevelId ?? "";
                            saleOrdLineItem.Rate = priceLvlPerItem.CustomPrice;
                            saleOrdLineItem.Amount = priceLvlPerItem.CustomPrice * item.Quantity;
                        }

                        saleOrdLineItem.TimeModified = Radius360XGlobal.FormulateDate();
                        saleOrdLineItem.ConvertDates();
                        SalesOrderLineItemDB.SaveItem(saleOrdLineItem);
                    }
                }
                // Runs once after all lines are saved so the header total reflects every new line;
                // the two zero arguments are passed through unchanged.
                UpdateSalesOrderTotalAmount(itemSalesOrder, 0.0, 0.0);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Copies the customer's active order-guide items into the unsent order with a single SQL
        /// statement, optionally limited to selectedItemId. Lines get quantity, rate and amount 0.
        /// Errors are logged and swallowed after the header may already be saved.
        /// </summary>
        internal void SaveDataToUnsentFromOrderGuid(List<string> selectedItemId, string customerId, bool isOrderGuide = true, string inventorySiteId = "", bool isConfirm = false)
        {
            try
            {
                //Create Hoder
                var salesOrder = SalesOrderDB.GetItemsFromIdOfTwoField("CustomerId", customerId, "Stage", "0")?.FirstOrDefault();
                SalesOrder itemSalesOrder = new SalesOrder();

                //Check order exist
                if (salesOrder != null && !string.IsNullOrEmpty(salesOrder.ID))
                {
                    //Set old order
                    itemSalesOrder = salesOrder;
                }

                itemSalesOrder.CustomerId = customerId;
                itemSalesOrder.SalesRepId = GetSalesRep()?.ID;
                itemSalesOrder.Stage = 0;
                itemSalesOrder.SyncPending = 0;
                // This header gets its time from FormulateServerDate, and the same helper stamps
                // every inserted line below.
                itemSalesOrder.TimeModified = Radius360XGlobal.FormulateServerDate();
                itemSalesOrder.ConvertDates();

                SalesOrderDB.SaveItem(itemSalesOrder);

                //Create Line Item
                var orderGuideQuery = "";

                //Get Inventory Site ID and Name
                string inSiteId = "";
                string inSite = "";

                //Auto select Any Site
                if (IsDefaultSelAnyWareHouse())
                {
                    // With the any-site option and a warehouse found, every inserted line gets the
                    // same quoted site ID and option text as its site name. Single quotes are
                    // doubled so the values stay valid SQL literals.
                    var warehouse = GetAnyWareHouse();

                    if (warehouse != null)
                    {
                        inSiteId = $"'{warehouse.ID?.Replace("'", "''")}'";
                        inSite = "'" + Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE)?.Replace("'", "''") + "'";
                    }
                    else
                    {
                        // Without a shared warehouse, these correlated subqueries pick, per
                        // order-guide item, the active default site stocking the item. If there is
                        // none, they take the first non-deleted ItemSite row for that item.
                        inSiteId = $"{"(SELECT CASE WHEN COUNT(d.ID) >0 THEN d.ID ELSE (SELECT InventorysiteID FROM ItemSite Where ItemSite.ItemId = OrderGuideItem.ItemId And ItemSite.IsDeleted=0 Limit 1) END FROM (Select InventorySite.ID from InventorySite Join ItemSite on ItemSite.InventorySiteId=InventorySite.ID And ItemSite.ItemId= OrderGuideItem.ItemId And InventorySite.IsDefaultSite=1 And InventorySite.IsActive = 1) d) As InventorySiteId "}";
                        inSite = $"{"(SELECT CASE WHEN COUNT(d.Name) > 0 THEN d.Name ELSE(SELECT Inventorysite FROM ItemSite WHERE ItemSite.ItemId = OrderGuideItem.ItemId AND ItemSite.IsDeleted = 0 LIMIT 1 ) END FROM (SELECT InventorySite.Name FROM InventorySite JOIN ItemSite ON ItemSite.InventorySiteId = InventorySite.ID AND ItemSite.ItemId = OrderGuideItem.ItemId AND InventorySite.IsDefaultSite = 1 AND InventorySite.IsActive = 1) d) AS InventorySite "}";

                    }
                }
                else
                {
                    inSiteId = $"{"(SELECT CASE WHEN COUNT(d.ID) >0 THEN d.ID ELSE (SELECT InventorysiteID FROM ItemSite Where ItemSite.ItemId = OrderGuideItem.ItemId And ItemSite.IsDeleted=0 Limit 1) END FROM (Select InventorySite.ID from InventorySite Join ItemSite on ItemSite.InventorySiteId=InventorySite.ID And ItemSite.ItemId= OrderGuideItem.ItemId And InventorySite.IsDefaultSite=1 And InventorySite.IsActive = 1) d) As InventorySiteId "}";
                    inSite = $"{"(SELECT CASE WHEN COUNT(d.Name) > 0 THEN d.Name ELSE(SELECT Inventorysite FROM ItemSite WHERE ItemSite.ItemId = OrderGuideItem.ItemId AND ItemSite.IsDeleted = 0 LIMIT 1 ) END FROM (SELECT InventorySite.Name FROM InventorySite JOIN ItemSite ON ItemSite.InventorySiteId = InventorySite.ID AND ItemSite.ItemId = OrderGuideItem.ItemId AND InventorySite.IsDefaultSite = 1 AND InventorySite.IsActive = 1) d) AS InventorySite "}";
                }

                // Inserts one line per active order-guide item of the customer whose active
                // relation and active item exist and whose item has a non-deleted ItemSite row.
                // The ID is a random version-4-style GUID built from randomblob. The unit of
                // measure and override set come from the customer's price list for this rep, else
                // from Item.UnitOfMeasureId. RadiusLineNumber comes from ROW_NUMBER ordered by
                // Item.ID. PriceLevelId comes from the GetPriceLevelId subquery, else the all-zero
                // value.
                orderGuideQuery = $"Insert into SalesOrderLineItem (ID,ItemId,UnitOfMeasureId, OverrideUOMSetId, SalesTaxCode,SalesTaxCodeId,SyncPending,Quantity,Other2,ItemTypeId,TimeModified,SalesOrderId,IsDeleted,Rate,BackOrderQty,RadiusLineNumber,Amount,InventorySiteId,InventorySite,PriceLevelId)  SELECT LOWER(hex( randomblob(4)) || '-' || hex( randomblob(2))|| '-' || '4' || substr( hex( randomblob(2)), 2) || '-'|| substr('AB89', 1 + (abs(random()) % 4) , 1)  ||substr(hex(randomblob(2)), 2) || '-' || hex(randomblob(6))) as ID,OrderGuideItem.ItemId, (SELECT CASE WHEN COUNT(d.UnitOfMeasureId) > 0 THEN d.UnitOfMeasureId ELSE Item.UnitOfMeasureId END FROM (SELECT CustomerPriceList.UnitOfMeasureId FROM CustomerPriceList JOIN UnitOfMeasureRelatedUnit ON UnitOfMeasureRelatedUnit.ID = CustomerPriceList.UnitOfMeasureId  JOIN Item On Item.UnitOfMeasureId = CustomerPriceList.OverrideUOMSetId WHERE CustomerPriceList.ItemId = OrderGuideItem.ItemId AND UnitOfMeasureRelatedUnit.IsDeleted = 0 AND CustomerPriceList.IsDeleted = 0 AND CustomerPriceList.CustomerId = '{customerId?.Replace("'", "''")}' AND SalesRepId = '{GetSalesRep()?.ID?.Replace("'", "''")}' LIMIT 1 ) d) AS UnitOfMeasureId ,  (SELECT CASE WHEN COUNT(d.OverrideUOMSetId) > 0 THEN d.OverrideUOMSetId ELSE Item.UnitOfMeasureId END FROM (SELECT CustomerPriceList.OverrideUOMSetId FROM CustomerPriceList JOIN UnitOfMeasure ON UnitOfMeasure.ID = CustomerPriceList.OverrideUOMSetId  JOIN Item On Item.UnitOfMeasureId = CustomerPriceList.OverrideUOMSetId WHERE CustomerPriceList.ItemId = OrderGuideItem.ItemId AND UnitOfMeasure.IsDeleted = 0 AND CustomerPriceList.IsDeleted = 0 AND CustomerPriceList.CustomerId = '{customerId?.Replace("'", "''")}' AND SalesRepId = '{GetSalesRep()?.ID?.Replace("'", "''")}' LIMIT 1) d) AS OverrideUOMSetId, Item.SalesTaxCode,Item.SalesTaxCodeId,0,0,'{(isConfirm ? "2" : "0")}',TypeId,'{Radius360XGlobal.FormulateServerDate()}','{itemSalesOrder.ID}',0,0,0,ROW_NUMBER () OVER ( ORDER BY Item.ID   ) RowNum,0,{inSiteId},{inSite}, (SELECT CASE WHEN COUNT(d.PriceLevelId) > 0 THEN d.PriceLevelId ELSE '00000000-0000-0000-0000-000000000000' END FROM ({GetPriceLevelId(customerId, GetSalesRep()?.ID)})d) As PriceLevelId  FROM OrderGuideItem JOIN SalesRepCustomerRelation ON OrderGuideItem.SalesRepCustomerRelationId=SalesRepCustomerRelation.ID  And SalesRepCustomerRelation.IsActive = 1 And SalesRepCustomerRelation.IsDeleted = 0 JOIN Item ON OrderGuideItem.ItemId = Item.ID And Item.IsActive = 1 And Item.IsDeleted = 0 WHERE SalesRepCustomerRelation.CustomerId = '{customerId?.Replace("'", "''")}' And  OrderGuideItem.IsActive = 1 And OrderGuideItem.IsDeleted = 0 And Item.ID In ( Select ItemSite.ItemId From ItemSite Where ItemSite.IsDeleted=0)";

                // A null or empty selection leaves the query covering the whole order guide.
                if (selectedItemId != null && selectedItemId.Any())
                {
                    var idsString = string.Join("','", selectedItemId.Select(id => id?.Replace("'", "''")));
                    // Appended at the end of the WHERE clause, for example ids a and b give AND
                    // Item.ID IN ('a','b'), with quotes inside ids doubled.
                    orderGuideQuery += $"{" AND Item.ID IN ('"}{idsString}{"')"}";
                }


                SalesOrderLineItemDB.ExecuteNonQuery(orderGuideQuery);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Returns SQL text, not an ID: a subquery that refers to OrderGuideItem.ItemId, so it is
        /// valid only inside the bulk insert that wraps it. Under family automation it takes the
        /// item's non-deleted PriceLevelPerItem on the price level named '0'. Otherwise it takes
        /// the customer's price list level for this rep, requiring a non-deleted PriceLevelPerItem
        /// on that level.
        /// </summary>
        private string GetPriceLevelId(string customerId, string SalesRepId)
        {
            string priceLevelId = string.Empty;

            if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
            {
                priceLevelId = $"{"SELECT plpi.PriceLevelId FROM PriceLevelPerItem plpi INNER JOIN PriceLevel pl ON plpi.PriceLevelID = pl.ID WHERE plpi.ItemID = OrderGuideItem.ItemId AND plpi.IsDeleted = 0 AND pl.Name = '0' LIMIT 1 "}";
            }
            else
            {
                priceLevelId = $"SELECT CustomerPriceList.PriceLevelId FROM CustomerPriceList  Join PriceLevelPerItem On PriceLevelPerItem.PriceLevelId = CustomerPriceList.PriceLevelId Where CustomerPriceList.ItemId = OrderGuideItem.ItemId And PriceLevelPerItem.IsDeleted = 0 And CustomerPriceList.IsDeleted = 0 And CustomerPriceList.CustomerId = '{customerId?.Replace("'", "''")}' And SalesRepId= '{SalesRepId?.Replace("'", "''")}' LIMIT 1 ";
            }
            return priceLevelId;
        }

        /// <summary>
        /// Picks a warehouse for one item in a fixed order. First the site passed in, if the item
        /// is stocked there; then the item's default site; then the first of its sites by name. It
        /// returns null when the item has no usable site. On an exception it returns whatever was
        /// assigned last.
        /// </summary>
        private InventorySiteMod GetInventorySiteId(string itemId, string customerInventorySiteId)
        {
            InventorySiteMod warehouseResult = new InventorySiteMod();

            try
            {
                // Check user defined warehouse
                if (!string.IsNullOrEmpty(customerInventorySiteId))
                {
                    warehouseResult = GetInventoryWarehouses(itemId, customerInventorySiteId).FirstOrDefault();

                    if (warehouseResult == null || string.IsNullOrEmpty(warehouseResult.InventorySiteId))
                    {
                        // The requested site gave no row for this item, so the default site is
                        // tried next.
                        warehouseResult = GetInventoryWarehouses(itemId).Where(x => x.IsDefaultSite == 1).FirstOrDefault();
                    }
                }
                else
                {
                    warehouseResult = GetInventoryWarehouses(itemId).Where(x => x.IsDefaultSite == 1).FirstOrDefault();
                }

                //Check default warehouse
                if (warehouseResult == null || string.IsNullOrEmpty(warehouseResult.InventorySiteId))
                {
                    // Last resort: GetInventoryWarehouses sorts by site name, so this is the
                    // alphabetically first site that stocks the item.
                    warehouseResult = GetInventoryWarehouses(itemId).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }

            return warehouseResult;
        }

        /// <summary>
        /// Lists the item's stock rows joined with their warehouses, with columns aliased to the
        /// InventorySiteMod property names that ExecuteCommand fills. Empty itemId or iSiteId
        /// arguments drop those filters. On error the empty list is returned, so callers see no
        /// rows rather than null.
        /// </summary>
        public List<InventorySiteMod> GetInventoryWarehouses(string itemId, string iSiteId = "")
        {
            List<InventorySiteMod> resultValue = new List<InventorySiteMod>();
            try
            {
                StringBuilder query = new StringBuilder();

                query.Append("SELECT ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".InventorySiteId, ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".ItemId, ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".QuantityOnHand, ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".ReserveQty, ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".QuantityOnPurchaseOrders, ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".QuantityOnSalesOrders, ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".InventorySiteLocation, ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".IsDefaultSite, ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Name As InventorySiteName, ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Identifier As InventorySiteIdentifier, ");
                // InventorySite.Name is selected twice, as both InventorySiteName and
                // InventorySiteRefFullName.
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Name As InventorySiteRefFullName, ");
                // DisplayWareHouseText joins the site ID and name with a hyphen, for example ID W1
                // and name Main give "W1-Main".
                query.Append("( ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Id ");
                query.Append("||'-'|| ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Name ");
                query.Append(") As DisplayWareHouseText ");
                query.Append(" From ");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(" Join ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(" On ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Id =");
                query.Append(ItemSiteDB.m_sTableName);
                query.Append(".InventorySiteId ");
                query.Append(" And ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append($".IsDeleted ='{(int)jsonBool.False}'");
                query.Append(" Where ");
                // The first condition is added with an empty connector and the following ones with
                // "And", so every optional filter appended below must begin with " And ".
                query.Append(IsDeleted0Col("", ItemSiteDB.m_sTableName));
                query.Append(IsDeleted0Col("And", InventorySiteDB.m_sTableName));
                query.Append(IsActive1Col("And", InventorySiteDB.m_sTableName));

                if (!string.IsNullOrEmpty(itemId))
                {
                    query.Append(" And ");
                    query.Append(ItemSiteDB.m_sTableName);
                    query.Append($".ItemId ='{itemId.Replace("'", "''")}' ");
                }

                if (!string.IsNullOrEmpty(iSiteId))
                {
                    query.Append(" And ");
                    query.Append(ItemSiteDB.m_sTableName);
                    query.Append($".InventorySiteId ='{iSiteId.Replace("'", "''")}'");
                }

                // Sorting by site name is what makes FirstOrDefault in GetInventorySiteId return
                // the alphabetically first site.
                query.Append(" Order By  ");
                query.Append(InventorySiteDB.m_sTableName);
                query.Append(".Name ");
                query.Append(";");

                resultValue = ItemSiteDB.ExecuteCommand<InventorySiteMod>(query.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return resultValue;
        }
    }
}
