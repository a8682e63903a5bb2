/*
 * Drives an inventory grid that loads item rows in pages from objRadius360XQuery, filtered by
 * search text, a chosen filter column, a quantity sort direction and the selected inventory site.
 * GetInventory fills the filter-column and site lists and picks a starting site. Assigning
 * InventorySite runs OnInventorySiteChanged, which copies the site ID and calls LoadData. LoadData
 * clears the list and resets the paging counters, then GetMoreItems fetches one batch and adds
 * available quantity and price to each row. The counters currentCount, loadedItemCount and
 * itemLoadMoreItem carry paging state from one GetMoreItems call to the next.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics;
using BelraTro.Models;
using BelraTro.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Telerik.Maui.Controls.Compatibility.DataGrid;
using Telerik.Maui.Controls.Compatibility.DataGrid.Commands;

namespace BelraTro.ViewModels
{
	public partial class InventoryViewModel : BBaseViewModel
	{
		public InventoryViewModel()
		{
			try
			{
				SetDynamicProperty("Inventory", "InventoryGrid", "");
				this.IsMultipleWareHouse = Radius360XGlobal.IsAllow(ClientOptionEnum.ALLOW_IS_MULTI_WARE_HOUSE);
			}
			catch (Exception ex)
			{
				// Errors are logged and not rethrown, so the view model is still created if this
				// setup fails.
				AppErrorLogs(ex, "InventoryViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
			}
		}

		#region Observable Properties
		[ObservableProperty]
		ObservableCollection<Models.InventoryGridProperty> inventoryList;

		[ObservableProperty]
		bool isVisibleNoData;

		[ObservableProperty]
		bool isGridRefreshRequired = true;

		[ObservableProperty]
		string inventorySiteId;

		[ObservableProperty]
		ObservableCollection<GridFilter> gridFilterList;

		[ObservableProperty]
		GridFilter gridFilter;

		[ObservableProperty]
		ObservableCollection<InventorySite> inventorySites;

		/// <summary>
		/// The generated setter calls OnInventorySiteChanged only when the value actually changes,
		/// so selecting the current site again does not reload.
		/// </summary>
		[ObservableProperty]
		InventorySite inventorySite;

		[ObservableProperty]
		bool isVisibleSortup = true;

		[ObservableProperty]
		bool isVisibleSortdown;

		[ObservableProperty]
		bool isDropDownClosePhFilter;

		[ObservableProperty]
		Thickness margin;

		/// <summary>
		/// Holds "ASC" or "DESC" once a sort command has run; until then it is null and is passed
		/// to GetInventories as it stands.
		/// </summary>
		[ObservableProperty]
		string orderByQth;

		#endregion Observable properties
		/// <summary>
		/// Method to get list of all Inventory Sites
		/// </summary>
		public void GetInventory()
		{
			try
			{
				//Setting filter fields to sort by
				this.GridFilterList = new ObservableCollection<GridFilter>(objRadius360XQuery.GetGridFilterList(GridPropertyList));

				if (this.GridFilterList != null && this.GridFilterList.Count > 0)
				{
					// The first filter column becomes the default, because Search only reloads
					// when a filter column is set.
					this.GridFilter = this.GridFilterList?.FirstOrDefault();
				}

				this.InventorySites = new ObservableCollection<Models.InventorySite>(objRadius360XQuery.InventorySites());

				if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_SALES_REP_INVENTORYSITE_MAP))
				{
					IEnumerable<SalesRepInventorySiteMap> lstSalesRepMap = BelraTro.MainDefinitions.SalesRepInventorySiteMapDB
																					.GetItemsFromIdOfField("SalesRepId", objRadius360XQuery.GetSalesRep().ID);

					// If the current sales rep has no site mappings, the full site list is kept
					// rather than emptied.
					if (lstSalesRepMap.Any())
					{
						List<string> lstSalesRapMapSite = lstSalesRepMap.Select(x => x.InventorySiteId).ToList();
						InventorySites = new ObservableCollection<InventorySite>(InventorySites.Where(x => lstSalesRapMapSite.Contains(x.ID)));
					}
				}

				if (InventorySites != null && InventorySites.Count > 0)
				{
					InventorySite? firstSite = null;
					// The starting site is the one whose name matches the IS_ALLOW_ANY_SITE option
					// value when any warehouse is allowed, otherwise the one flagged as default,
					// and else the first site in the list.
					if (objRadius360XQuery.IsAllowAnyWareHouse())
					{
						firstSite = InventorySites.Where(x => x.Name == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_ALLOW_ANY_SITE)).FirstOrDefault();
					}
					else
					{
						firstSite = InventorySites.Where(x => x.IsDefaultSite == 1).FirstOrDefault();
					}

					if (firstSite != null && !string.IsNullOrEmpty(firstSite.ID))
					{
						// This assignment fires OnInventorySiteChanged, so GetInventory also
						// triggers the first data load.
						InventorySite = firstSite;
					}
					else
					{
						InventorySite = this.InventorySites?.FirstOrDefault();
					}
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
		}

		/// <summary>
		/// Method to get total items count in an inventory
		/// </summary>
		private void ItemCount()
		{
			try
			{
				// Runs the query without paging or ordering, with the boolean argument set to
				// true, and stores how many rows it returns.
				this.itemCount = this.objRadius360XQuery.GetInventories(0, 0, SearchBarText, GridFilter?.FilterColumnId, "", true, this.InventorySiteId, "").Count();
			}
			catch (Exception ex)
			{
				this.AppErrorLogs(ex, "InventoryViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
			}
		}

		/// <summary>
		/// Sort Items from Small to large
		/// </summary>
		/// <param name="rdg"></param>
		[RelayCommand]
		void SmalltoLarge(RadDataGrid rdg)
		{
			try
			{
				// The two sort icons toggle: after an ascending sort the up icon hides and the
				// down icon shows, so the next tap offers descending order.
				if (IsVisibleSortup)
				{
					IsVisibleSortup = false;
				}
				IsVisibleSortdown = true;
				OrderByQth = "ASC";
				BackdropClose();
				LoadData();
			}
			catch (Exception ex)
			{
				this.AppErrorLogs(ex, "InventoryViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
			}
		}

		/// <summary>
		/// Sort Items from Large to Small
		/// </summary>
		/// <param name="rdg"></param>
		[RelayCommand]
		void LargetoSmall(RadDataGrid rdg)
		{
			try
			{
				if (IsVisibleSortdown)
				{
					IsVisibleSortdown = false;
				}
				IsVisibleSortup = true;
				OrderByQth = "DESC";
				BackdropClose();
				LoadData();
			}
			catch (Exception ex)
			{
				this.AppErrorLogs(ex, "InventoryViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
			}
		}

		/// <summary>
		/// Method to show the advance filter popup
		/// </summary>
		[RelayCommand]
		async void AdvanceFilterPopup()
		{
			await Shell.Current.DisplayAlert("Under Construction", "We are creating something exciting for you.", "OK");
		}

		/// <summary>
		/// Method to perform Inventory Search Operation
		/// </summary>
		/// <param name="sText"></param>
		[RelayCommand]
		void Search(string sText)
		{
			SearchBarText = sText;
			IsVisibleNoData = false;

			// Without a filter column the text is only stored, and it is applied on the next load.
			if (this.GridFilter != null && !string.IsNullOrEmpty(this.GridFilter.FilterColumnId))
			{
				this.LoadData();
			}
		}

		/// <summary>
		/// Method to load Inventory Data
		/// </summary>
		public async void LoadData()
		{
			try
			{
				// On phones the backdrop overlay is closed before the grid reloads.
				if ((Microsoft.Maui.Devices.DeviceInfo.Current.Idiom == Microsoft.Maui.Devices.DeviceIdiom.Phone) && this.IsVisibleBackdrop)
				{
					this.IsVisibleBackdrop = false;
				}

				if (InventoryList == null)
				{
					InventoryList = new ObservableCollection<InventoryGridProperty>();
				}
				if (InventoryList != null)
					InventoryList.Clear();
                        // Resetting the counters makes the next GetMoreItems call start again at
                        // skip 0.
                        loadedItemCount = 0;
                        currentCount = 0;
				IsVisibleNoData = false;

				GetMoreItems(InventoryList);
				await SetPending();
			}
			catch (Exception ex)
			{
				this.AppErrorLogs(ex, "InventoryViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
			}
		}

		/// <summary>
		/// Method to load the next batch of Inventory items
		/// </summary>
		/// <param name="mainItemList"></param>
		public void GetMoreItems(ObservableCollection<InventoryGridProperty> mainItemList)
		{
			if (mainItemList == null)
			{
				mainItemList = new ObservableCollection<InventoryGridProperty>();
			}

			IEnumerable<BelraTro.Models.InventoryGridProperty> itemTempList = null;

			try
			{
				int skipCount = 0;

				// The skip count grows by one page per call; for example, with batchCount 20 the
				// third call (currentCount 2) skips 40 rows.
				if (currentCount > 0)
				{
					skipCount = currentCount * batchCount;
				}

				itemTempList = objRadius360XQuery.GetInventories(skipCount, batchCount, SearchBarText, GridFilter?.FilterColumnId, OrderByQth, false, this.InventorySiteId, InventorySite?.Name);
				foreach (BelraTro.Models.InventoryGridProperty eachEntry in itemTempList)
				{
					// Available quantity is worked out per row from on-hand, sales-order and
					// reserve quantities.
					eachEntry.AvailableQty = objRadius360XQuery.GetAllocatedQty(eachEntry.ItemId, "", eachEntry.QuantityOnHand, eachEntry.QuantityOnSalesOrders, eachEntry.ReserveQty);

					BelraTro.Models.PriceLevelPerItem priceLevel = this.objRadius360XQuery.GetPriceByItemId(eachEntry.ItemId);
					if (priceLevel != null)
					{
						// The client option decides where the custom price goes: CPrice and
						// SPrice, or Rate. Rows with no price level keep their existing values.
						if (Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_FAMILY_AUTOMATION))
						{
							eachEntry.CPrice = priceLevel.CustomPrice;
							eachEntry.SPrice = priceLevel.SPrice;
						}
						else
						{
							eachEntry.Rate = priceLevel.CustomPrice;
						}
					}

					mainItemList.Add(eachEntry);
				}

				// A full batch means more rows may exist. For example, with batchCount 20, getting
				// 20 rows allows another load, while getting 7 adds 7 to loadedItemCount and stops
				// paging. When the total is an exact multiple of the batch size, paging stops only
				// after a later call returns zero rows.
				if (itemTempList != null && batchCount == itemTempList.Count<BelraTro.Models.InventoryGridProperty>())
				{
					this.loadedItemCount += batchCount;
					this.IsVisibleNoData = false;
					this.itemLoadMoreItem = true;
				}
				else
				{
					//If No Data Found with 0 skip count (i.e)
					//Search return no items
					if ((skipCount == 0) && (itemTempList.Count<BelraTro.Models.InventoryGridProperty>() <= 0))
					{
						IsVisibleNoData = true;
					}

					this.loadedItemCount += itemTempList.Count<BelraTro.Models.InventoryGridProperty>();
					this.itemLoadMoreItem = false;
				}
				// currentCount advances after short batches too, so a later call skips past every
				// page already requested.
				currentCount++;
			}
			catch (Exception ex)
			{
				// The error is logged twice and not rethrown, so rows added before the failure
				// stay in the list.
				BelraTro.Logger.LogInfo("ItemsViewModel", "ItemsViewModel -" + ex.Message);
				AppErrorLogs(ex, "InventoryViewModel", System.Reflection.MethodBase.GetCurrentMethod().Name, "");
			}
		}

		/// <summary>
		/// Execute when InventorySiteID gets changed
		/// </summary>
		/// <param name="value">InventorySite</param>
		partial void OnInventorySiteChanged(BelraTro.Models.InventorySite? value)
		{
			try
			{
				if (value != null)
				{
					// InventorySiteId must be set before LoadData, because GetMoreItems passes it
					// to the query; a null selection leaves the grid as it is.
					InventorySiteId = value.ID;
                    LoadData();
                    BackdropClose();
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
		}
	}
}
