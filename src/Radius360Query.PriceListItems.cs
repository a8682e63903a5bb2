using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static BelraTro.MainLib;
using static BelraTro.MainDefinitions;
using Newtonsoft.Json;
using System.Net.Mail;
using System.Collections;
using System.Reflection;
using System.Net.Http;
using System.Text.RegularExpressions;
#if __ANDROID__
using Android.Provider;
using Android;
using AndroidX.Core.App;
using String = System.String;
using static Android.Bluetooth.BluetoothClass;
#endif

namespace BelraTro
{
    public partial class Radius360Query : DynamicGrid
    {
        #region --------------- Order Guide ---------------

        /// <summary>
        /// Get Advance Item Search Result
        /// </summary>
        public List<NewOrderGridProperty> GetFilteredItemFromPriceList(IEnumerable<string> matchingIds, string customerId = "",
            string iDefSiteId = "", string iDefSiteName = "", double minPrice = -1, double maxPrice = -1, int isSort = 0)
        {
            string matchingIdsString = string.Join(",", matchingIds.Select(id => "'" + id?.Replace("'", "''") + "'"));
            StringBuilder mQuery = new StringBuilder();

            var siteId = iDefSiteId;
            if (IsAllowAnyWareHouse())
            {
                var site = GetAnyWareHouse();
                if (site != null && iDefSiteId == site.ID && iDefSiteName == site.Name)
                {
                    siteId = "";
                }
            }
            mQuery.Append("SELECT * FROM (");
            mQuery.Append("SELECT ");
            mQuery.Append(" Distinct ");
            mQuery.Append(PriceLevelPerItemDB.m_sTableName);
            mQuery.Append(".ID As PriceLevelPerItemId,");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Id As ItemId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Taxable, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesTaxCode, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesTaxCodeId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Name, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".FullName, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesDescription As Description, ");
            mQuery.Append($"'{iDefSiteId?.Replace("'", "''")}' As InventorySiteId,");
            mQuery.Append(PriceLevelPerItemDB.m_sTableName);
            mQuery.Append(".CustomPrice As Rate,");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".PreferredVendor As PrefVendor, ");
            mQuery.Append("(0.00) As Quantity, ");
            if (!string.IsNullOrEmpty(siteId))
            {
                mQuery.Append("(");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnHand ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".ReserveQty ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            else
            {
                mQuery.Append(" Sum(");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnHand ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".ReserveQty ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            mQuery.Append("'Procuct Info' As ProductInfo ");
            mQuery.Append(" FROM ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(" Join ");
            mQuery.Append(UnitOfMeasureDB.m_sTableName);
            mQuery.Append(" On ");
            mQuery.Append(UnitOfMeasureDB.m_sTableName);
            mQuery.Append(".ID= ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".UnitOfMeasureId");
            mQuery.Append(" Join ");
            mQuery.Append(ItemSiteDB.m_sTableName);
            mQuery.Append(" On ");

            if (!string.IsNullOrEmpty(siteId))
            {
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".InventorySiteId= ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(".ID");
                mQuery.Append(" And ");
            }

            mQuery.Append(ItemSiteDB.m_sTableName);
            mQuery.Append(".ItemId = ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".ID ");

            if (!string.IsNullOrEmpty(siteId))
            {
                mQuery.Append(" Join ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".InventorySiteId");
                mQuery.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));
            }

            mQuery.Append(" Join ");
            mQuery.Append(PriceLevelPerItemDB.m_sTableName);
            mQuery.Append(" On ");
            mQuery.Append(PriceLevelPerItemDB.m_sTableName);
            mQuery.Append(".ItemId = ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".ID");
            mQuery.Append(IsDeleted0Col(" And ", PriceLevelPerItemDB.m_sTableName));

            mQuery.Append(" Join ");
            mQuery.Append(PriceLevelDB.m_sTableName);
            mQuery.Append(" On ");
            mQuery.Append(PriceLevelDB.m_sTableName);
            mQuery.Append(".ID = ");
            mQuery.Append(PriceLevelPerItemDB.m_sTableName);
            mQuery.Append(".PriceLevelId ");
            mQuery.Append(IsDeleted0Col(" And ", PriceLevelDB.m_sTableName));
            mQuery.Append(IsActive1Col(" And ", PriceLevelDB.m_sTableName));
            mQuery.Append(" Where ");
            mQuery.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            mQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            mQuery.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));
            mQuery.Append(" And ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append($".ID IN ({matchingIdsString}) ");
            if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
            {
                mQuery.Append(" And ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".ID Not In('{GetUnsentItemsByCustomerId(customerId)}')");
            }

            if (minPrice != -1 && maxPrice != -1)
            {
                mQuery.Append(" And (");
                mQuery.Append(PriceLevelPerItemDB.m_sTableName);
                mQuery.Append($".CustomPrice >= {minPrice}");
                mQuery.Append(" And ");
                mQuery.Append(PriceLevelPerItemDB.m_sTableName);
                mQuery.Append($".CustomPrice <= {maxPrice}) ");
            }

            if (!string.IsNullOrEmpty(siteId))
            {
                mQuery.Append(" And ");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append($".InventorySiteId='{siteId.Replace("'", "''")}' ");
            }
            else
            {
                mQuery.Append(" Group By ");
                mQuery.Append(PriceLevelPerItemDB.m_sTableName);
                mQuery.Append(".ID ");
            }

            mQuery.Append(" UNION ALL ");
            mQuery.Append(GetItemDefaultPricesForAdvanceFilter(minPrice, maxPrice, "", siteId, iDefSiteId, customerId));
            mQuery.Append(")");

            mQuery.Append(" Order By ");
            mQuery.Append(" AvailableQty ");
            if (isSort == 2)
            {
                mQuery.Append(" ASC ");
            }
            else if (isSort == 1)
            {
                mQuery.Append(" DESC ");
            }
            else
            {
                mQuery.Append(" DESC ");
            }
            mQuery.Append(", Name Asc ");

            return ItemDB.ExecuteCommand<NewOrderGridProperty>(mQuery.ToString());
        }


        /// <summary>
        /// Get Default Item Price From ItemDB
        /// </summary>
        public string GetItemDefaultPricesForAdvanceFilter(double minPrice, double maxPrice, string itemIds = "",
            string iSiteId = "", string iDefSiteId = "", string customerId = "")
        {
            StringBuilder mQuery = new StringBuilder();
            mQuery.Append("SELECT ");
            mQuery.Append("'00000000-0000-0000-0000-000000000000' As PriceLevelPerItemId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Id As ItemId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Taxable, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesTaxCode, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesTaxCodeId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Name, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".FullName, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesDescription As Description, ");
            mQuery.Append($"'{iDefSiteId?.Replace("'", "''")}' As InventorySiteId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesPrice As Rate, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".PreferredVendor As PrefVendor, ");
            mQuery.Append("(0.00) As Quantity, ");
            if (!string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append("(");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnHand ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".ReserveQty ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            else
            {
                mQuery.Append(" Sum(");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnHand ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".ReserveQty ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }

            mQuery.Append("'Procuct Info' As ProductInfo ");
            mQuery.Append(" FROM ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(" Join ");
            mQuery.Append(UnitOfMeasureDB.m_sTableName);
            mQuery.Append(" On ");
            mQuery.Append(UnitOfMeasureDB.m_sTableName);
            mQuery.Append(".ID= ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".UnitOfMeasureId");

            if (!string.IsNullOrEmpty(itemIds))
            {
                mQuery.Append(" And ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".ID In ('{EscapeIdList(itemIds)}') ");
            }
            else if (!string.IsNullOrEmpty(customerId))
            {
                if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
                {
                    mQuery.Append(" And ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append($".ID Not In('{GetUnsentItemsByCustomerId(customerId)}')");
                }
            }

            mQuery.Append(" Join ");
            mQuery.Append(ItemSiteDB.m_sTableName);
            mQuery.Append(" On ");

            if (!string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".InventorySiteId= ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(".ID");
                mQuery.Append(" And ");
            }

            mQuery.Append(ItemSiteDB.m_sTableName);
            mQuery.Append(".ItemId = ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".ID ");

            if (!string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append(" Join ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".InventorySiteId");
                mQuery.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));
                mQuery.Append(" And ");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append($".InventorySiteId='{iSiteId.Replace("'", "''")}' ");
            }

            mQuery.Append(" Where ");
            mQuery.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            mQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            mQuery.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

            if (minPrice != -1 && maxPrice != -1)
            {
                mQuery.Append(" And (");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".SalesPrice >= {minPrice}");
                mQuery.Append(" And ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".SalesPrice <= {maxPrice}) ");
            }

            if (string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append(" Group By ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".ID ");
            }
            return mQuery.ToString();
        }


        /// <summary>
        /// Get Default Item Price From ItemDB
        /// </summary>
        public string GetItemDefaultPrices(string searchText, SearchBar sBar, string searchBy, double minPrice, double maxPrice,
            string itemIds = "", string iSiteId = "", string iDefSiteId = "", string customerId = "")
        {
            StringBuilder mQuery = new StringBuilder();
            mQuery.Append("SELECT ");
            mQuery.Append("'00000000-0000-0000-0000-000000000000' As PriceLevelPerItemId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Id As ItemId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
            mQuery.Append("(1) As UnitOfMeasureRatio, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Taxable, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesTaxCode, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesTaxCodeId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".Name, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".FullName, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesDescription As Description, ");
            mQuery.Append($"'{iDefSiteId?.Replace("'", "''")}' As InventorySiteId, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".SalesPrice As Rate, ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".PreferredVendor As PrefVendor, ");
            mQuery.Append("(0.00) As Quantity, ");
            if (!string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append("(");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnHand ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".ReserveQty ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            else
            {
                mQuery.Append(" Sum(");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnHand ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".ReserveQty ");
                mQuery.Append("-");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".QuantityOnSalesOrders) AS AvailableQty, ");
            }
            mQuery.Append("'Procuct Info' As ProductInfo ");
            mQuery.Append(" FROM ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(" Join ");
            mQuery.Append(UnitOfMeasureDB.m_sTableName);
            mQuery.Append(" On ");
            mQuery.Append(UnitOfMeasureDB.m_sTableName);
            mQuery.Append(".ID= ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".UnitOfMeasureId");

            if (!string.IsNullOrEmpty(itemIds))
            {
                mQuery.Append(" And ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".ID In ('{EscapeIdList(itemIds)}') ");
            }
            else if (!string.IsNullOrEmpty(customerId))
            {
                if (!Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_DUPLICATE_ITEM))
                {
                    mQuery.Append(" And ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append($".ID Not In('{GetUnsentItemsByCustomerId(customerId)}')");
                }
            }

            mQuery.Append(" Join ");
            mQuery.Append(ItemSiteDB.m_sTableName);
            mQuery.Append(" On ");

            if (!string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".InventorySiteId= ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(".ID");
                mQuery.Append(" And ");
            }

            mQuery.Append(ItemSiteDB.m_sTableName);
            mQuery.Append(".ItemId = ");
            mQuery.Append(ItemDB.m_sTableName);
            mQuery.Append(".ID ");

            if (!string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append(" Join ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(InventorySiteDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append(".InventorySiteId");
                mQuery.Append(IsDeleted0Col("And", ItemSiteDB.m_sTableName));
                mQuery.Append(" And ");
                mQuery.Append(ItemSiteDB.m_sTableName);
                mQuery.Append($".InventorySiteId='{iSiteId.Replace("'", "''")}' ");
            }

            mQuery.Append(" Where ");
            mQuery.Append(IsDeleted0Col("", ItemDB.m_sTableName));
            mQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
            mQuery.Append(GetScriptForNotInSalesTaxAndDiscount(" And ", ""));

            if (!string.IsNullOrEmpty(searchText) && !string.IsNullOrEmpty(searchBy))
            {
                mQuery.Append(" And ");
                mQuery.Append(" ( ");
                mQuery.Append(GetLikeQuery(searchText, searchBy, sBar));
                mQuery.Append(") ");
            }

            if (minPrice != -1 && maxPrice != -1)
            {
                mQuery.Append(" And (");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".SalesPrice >= {minPrice}");
                mQuery.Append(" And ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append($".SalesPrice <= {maxPrice}) ");
            }

            if (string.IsNullOrEmpty(iSiteId))
            {
                mQuery.Append(" Group By ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".ID ");
            }
            return mQuery.ToString();
        }

        /// <summary>
        /// Escapes each id of a list joined with "','" for use inside a quoted IN list
        /// </summary>
        private static string EscapeIdList(string ids)
        {
            return string.Join("','", ids.Split(new[] { "','" }, StringSplitOptions.None)
                .Select(id => id.Replace("'", "''")));
        }

        /// <summary>
        /// Get Order Guide Items 
        /// </summary>
        public List<GridProperty> GetOrderGuidItems(string customerId = "")
        {
            List<GridProperty> items = null;
            try
            {
                StringBuilder mQuery = new StringBuilder();
                mQuery.Append("SELECT ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".Id As ItemId, ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".SalesPrice, ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".Name As Name, ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".FullName As Column2, ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".PreferredVendor As Column5, ");
                mQuery.Append("(0.00) As Quantity, ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".Name ");
                mQuery.Append(" FROM ");
                mQuery.Append(OrderGuideItemDB.m_sTableName);
                mQuery.Append(" Join ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(OrderGuideItemDB.m_sTableName);
                mQuery.Append(".ItemId");
                mQuery.Append(" Join ");
                mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(OrderGuideItemDB.m_sTableName);
                mQuery.Append(".SalesRepCustomerRelationId");
                mQuery.Append(" Where ");
                mQuery.Append(IsDeleted0Col("", ItemDB.m_sTableName));
                mQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));

                if (!string.IsNullOrEmpty(customerId))
                {
                    mQuery.Append(" And ");
                    mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                    mQuery.Append($".CustomerId ='{customerId.Replace("'", "''")}' ");
                }
                mQuery.Append(" Order By ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".Name");

                items = OrderGuideItemDB.ExecuteCommand<GridProperty>(mQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return items;
        }

        /// <summary>
        /// Get Customer Order Guide Items 
        /// </summary>
        public List<OrderGuideGridProperty> GetCustomerOrderGuideItems(int from, int pageSize,
            string searchText, bool isCount = false, string customerId = "")
        {
            List<OrderGuideGridProperty> items = null;
            try
            {
                StringBuilder mQuery = new StringBuilder();
                mQuery.Append("SELECT ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".Id As ItemId ");
                if (!isCount)
                {
                    mQuery.Append(", ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append(".Name,");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append(".FullName, ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append(".SalesDescription As Description, ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append(".UnitOfMeasureId As UnitOfMeasureId, ");
                    mQuery.Append("(0.00) As Quantity ");
                }
                mQuery.Append(" FROM ");
                mQuery.Append(OrderGuideItemDB.m_sTableName);
                mQuery.Append(" Join ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(OrderGuideItemDB.m_sTableName);
                mQuery.Append(".ItemId");
                mQuery.Append(" Join ");
                mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(OrderGuideItemDB.m_sTableName);
                mQuery.Append(".SalesRepCustomerRelationId");
                mQuery.Append(IsDeleted0Col(" And ", OrderGuideItemDB.m_sTableName));
                mQuery.Append(IsActive1Col(" And ", OrderGuideItemDB.m_sTableName));
                mQuery.Append(" Join ");
                mQuery.Append(CustomerDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(CustomerDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                mQuery.Append(".CustomerId");
                mQuery.Append(" Join ");
                mQuery.Append(SalesRepDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(SalesRepDB.m_sTableName);
                mQuery.Append(".ID= ");
                mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                mQuery.Append(".SalesRepId");
                mQuery.Append(" And ");
                mQuery.Append(SalesRepDB.m_sTableName);
                mQuery.Append($".ID = '{GetSalesRep().ID}' ");
                mQuery.Append(IsDeleted0Col(" And ", SalesRepCustomerRelationDB.m_sTableName));
                mQuery.Append(IsActive1Col(" And ", SalesRepCustomerRelationDB.m_sTableName));
                mQuery.Append(" Where ");
                mQuery.Append(IsDeleted0Col("", CustomerDB.m_sTableName));
                mQuery.Append(IsActive1Col(" And ", CustomerDB.m_sTableName));
                mQuery.Append(IsDeleted0Col(" And ", ItemDB.m_sTableName));
                mQuery.Append(IsActive1Col(" And ", ItemDB.m_sTableName));
                mQuery.Append(IsDeleted0Col(" And ", SalesRepDB.m_sTableName));
                mQuery.Append(IsActive1Col(" And ", SalesRepDB.m_sTableName));
                if (!string.IsNullOrEmpty(customerId))
                {
                    mQuery.Append(" And ");
                    mQuery.Append(SalesRepCustomerRelationDB.m_sTableName);
                    mQuery.Append($".CustomerId='{customerId.Replace("'", "''")}'");
                }
                if (!string.IsNullOrEmpty(searchText))
                {
                    mQuery.Append(" And ");
                    mQuery.Append(" ( ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append($".Name LIKE '%{searchText.Replace("'", "''")}%' ");
                    mQuery.Append(" Or ");
                    mQuery.Append(ItemDB.m_sTableName);
                    mQuery.Append($".SalesDescription LIKE '%{searchText.Replace("'", "''")}%' ");
                    mQuery.Append(") ");
                }
                mQuery.Append(" Group By ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".ID ");
                mQuery.Append(" Order By ");
                mQuery.Append(ItemDB.m_sTableName);
                mQuery.Append(".Name");

                if (!isCount)
                {
                    mQuery.Append(" LIMIT ");
                    mQuery.Append(pageSize);
                    mQuery.Append(" OFFSET ");
                    mQuery.Append(from);
                }

                items = OrderGuideItemDB.ExecuteCommand<OrderGuideGridProperty>(mQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return items;
        }

        /// <summary>
        /// Get Customer Last Order Date And Price By Item Id
        /// </summary>
        public OrderGuideGridProperty GetCustomerLastOrderDateAndPriceByItemId(string customerId, string itemId)
        {
            List<OrderGuideGridProperty> items = null;
            try
            {
                StringBuilder mQuery = new StringBuilder();
                mQuery.Append("SELECT ");
                mQuery.Append(" strftime('%m-%d-%Y %H:%M:%S',");
                mQuery.Append(SalesOrderLineItemDB.m_sTableName);
                mQuery.Append(".TimeModified) As TimeModified, ");
                mQuery.Append(SalesOrderLineItemDB.m_sTableName);
                mQuery.Append(".Rate ");
                mQuery.Append(" FROM ");
                mQuery.Append(SalesOrderDB.m_sTableName);
                mQuery.Append(" Join ");
                mQuery.Append(SalesOrderLineItemDB.m_sTableName);
                mQuery.Append(" On ");
                mQuery.Append(SalesOrderLineItemDB.m_sTableName);
                mQuery.Append(".SalesOrderId = ");
                mQuery.Append(SalesOrderDB.m_sTableName);
                mQuery.Append(".ID");
                mQuery.Append(" And ");
                mQuery.Append(SalesOrderDB.m_sTableName);
                mQuery.Append($".SalesRepId = '{GetSalesRep().ID}' ");
                mQuery.Append(" Where ");
                mQuery.Append(SalesOrderDB.m_sTableName);
                mQuery.Append($".CustomerId='{customerId?.Replace("'", "''")}'");
                mQuery.Append(" And ");
                mQuery.Append(SalesOrderLineItemDB.m_sTableName);
                mQuery.Append($".ItemId = '{itemId?.Replace("'", "''")}' ");
                mQuery.Append(" And ");
                mQuery.Append(SalesOrderDB.m_sTableName);
                mQuery.Append(".Status != 0 ");
                mQuery.Append(" And ");
                mQuery.Append(SalesOrderDB.m_sTableName);
                mQuery.Append(".Stage = 1 ");
                mQuery.Append(" Order By ");
                mQuery.Append(" Datetime( ");
                mQuery.Append(SalesOrderLineItemDB.m_sTableName);
                mQuery.Append(".TimeModified) Desc ");
                mQuery.Append(" LIMIT 1 ");

                items = SalesOrderLineItemDB.ExecuteCommand<OrderGuideGridProperty>(mQuery.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return items == null ? null : items.FirstOrDefault();
        }
        #endregion
    }
}
