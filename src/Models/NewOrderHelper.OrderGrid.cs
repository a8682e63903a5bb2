/*
 * Part of the new-order view model that keeps the order grid, the stored line items and the order
 * totals in step. Grid lines (NewOrderGridProperty) are filled with warehouse, unit-of-measure,
 * stock, price and image data when shown. Quantity edits flow through validation, family
 * price-tier repricing, UpdateSoAndItem and then Calculation. Totals and sales tax are either
 * computed in memory from SalesOrderList or read back from the stored order through
 * objRadius360XQuery. GetShippingMethods must run before SetFromUnsent, because the saved order is
 * only restored when the shipping method list is non-empty.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Helpers;
using BelraTro.PopUpPages;
using BelraTro.Services;
using System.Collections.ObjectModel;
using System.Reflection;

namespace BelraTro.Models
{
	public partial class NewOrderHelper : BBaseViewModel, IStepper
	{
		#region Tax
		/// <summary>
		/// Builds one SalesTax entry per item of type SalesTax, then lets GetTaxCalculation add
		/// each taxable line's tax onto those entries, using the customer's ship-to city and
		/// county. ST becomes the sum of the entry totals, and SalesTaxList keeps only the entries
		/// with a positive total, ordered by SKU.
		/// </summary>
		public void CalculateSalesTax()
		{
			// Only taxable lines with a positive quantity or backorder quantity are taxed. With
			// none, ST is zero and SalesTaxList empty.
			var filterSoList = SalesOrderList.Where(x => x.Taxable == 1 && (x.Quantity > 0 || x.BackOrderQty > 0)).ToList();
			if (filterSoList.Any())
			{
				var itemList = MainDefinitions.ItemDB.GetItemsFromIdOfField("Type", EItemType.SalesTax.ToString());
				var filterProList = filterSoList.ToList();
				if (filterProList.Any())
				{
					// taxAmount is passed into each GetTaxCalculation call and replaced by its
					// result, but ST is taken from the entries' Total values, not from this
					// running figure.
					double taxAmount = 0;
					ObservableCollection<SalesTax> ObjSalesTaxes = [];
					foreach (var item in itemList)
					{
						SalesTax tax = new()
						{
							Name = item.FullName,
							SKU = item.Name,
							ProductId = item.ID,
							TaxRate = item.TaxRate,
							PackageId = item.UnitOfMeasureId
						};
						ObjSalesTaxes.Add(tax);
					}
					foreach (var prod in filterProList)
					{
						// With no Customer, null is passed for both the city and the county.
						taxAmount = objRadius360XQuery.GetTaxCalculation(taxAmount, ObjSalesTaxes, prod.Quantity, prod.Amount, prod.ItemId, Customer?.ShipToCity, Customer?.ShipToCounty);
					}
					ST = ObjSalesTaxes.Sum(x => x.Total);
					SalesTaxList = new ObservableCollection<SalesTax>(ObjSalesTaxes.Where(x => x.Total > 0).OrderBy(x => x.SKU));
				}
			}
			else
			{
				ST = 0;
				SalesTaxList = new ObservableCollection<SalesTax>();
			}
		}
		#endregion

		#region Grid Properties
		/// <summary>
		/// Keeps only the grid columns whose DefaultText is Name, FullName, Description or
		/// PrefVendor, in GridPropertyList order. Each becomes a filter keyed by DefaultText and
		/// labelled with DynamicText. The result is empty if none match.
		/// </summary>
		private ObservableCollection<GridFilter> GetGridFilterList()
		{
			ObservableCollection<GridFilter> lstItemGridFilter = new();
			foreach (var mod in GridPropertyList.Where(x => x.DefaultText == "Name" || x.DefaultText == "FullName"
			|| x.DefaultText == "Description" || x.DefaultText == "PrefVendor"))
			{
				lstItemGridFilter.Add(new GridFilter { FilterColumnId = mod.DefaultText, FilterColumnName = mod.DynamicText });
			}
			return lstItemGridFilter;
		}
		#endregion

		#region Sales Orders
		/// <summary>
		/// Returns gray when the stored order has at least one free line for this item, and the
		/// blue #0B73BA otherwise. In confirm mode a free line counts only if it has a positive
		/// quantity or a non-empty Other2.
		/// </summary>
		public Color GetFreeBackgroundColor(string salesOrderId, string itemId)
		{
			IEnumerable<SalesOrderLineItem> filterData = null;
			if (IsConfirmVM)
				filterData = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", salesOrderId, "ItemId", itemId).Where(x => x.IsFree == 1 && (x.Quantity > 0 || !string.IsNullOrEmpty(x.Other2)));
			else
				filterData = MainLib.SalesOrderLineItemDB.GetItemsFromIdOfTwoField("SalesOrderId", salesOrderId, "ItemId", itemId).Where(x => x.IsFree == 1);
			if (filterData.Any())
				return Colors.Gray;
			else
				return Color.FromArgb("#0B73BA");
		}

		/// <summary>
		/// Fills one grid line in place. It restores the line's checkbox state, resolves its
		/// warehouse row, settles its unit, computes available quantities and applies customer
		/// pricing. It returns the local image path, or an empty string when images are off or none
		/// is stored. The method contains no await, so it finishes synchronously.
		/// </summary>
		public async Task<string> SetSalesOrderItemInfo(NewOrderGridProperty item)
		{
			InventorySiteMod selectedInventoryItem = null;
			// Selection is kept in SalesOrderCheckBoxList by line item id. Copying it back keeps a
			// ticked line ticked when the grid rebuilds its items.
			if (SalesOrderCheckBoxList.Any(x => x.SalesOrderLineItemId == item.SalesOrderLineItemId && x.IsSelectItem == true))
			{
				item.IsSelectItem = SalesOrderCheckBoxList.FirstOrDefault(x => x.SalesOrderLineItemId == item.SalesOrderLineItemId && x.IsSelectItem == true).IsSelectItem;
			}
			if (IsAllowAnyWareHouse)
			{
				var anyWareHouse = objRadius360XQuery.GetAnyWareHouse();
				// The any-site route is used only when an any-warehouse record exists and the
				// line's site equals the configured any-site text. The inventory row found is then
				// relabelled with that warehouse's id and identifier.
				if (anyWareHouse != null && item.inventorySite == Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE))
				{
					selectedInventoryItem = objRadius360XQuery.GetInventoryAnyWarehouses(item.ItemId)?.FirstOrDefault();
					if (selectedInventoryItem != null)
					{
						selectedInventoryItem.InventorySiteId = anyWareHouse.ID;
						selectedInventoryItem.InventorySite = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE);
						selectedInventoryItem.InventorySiteName = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.IS_DEFAULT_SELECTION_ANY_SITE);
						selectedInventoryItem.InventorySiteIdentifier = anyWareHouse.Identifier;
					}
				}
				else
				{
					selectedInventoryItem = objRadius360XQuery.GetInventoryWarehouses(item.ItemId, item.InventorySiteId)?.FirstOrDefault();
				}
			}
			else
			{
				selectedInventoryItem = objRadius360XQuery.GetInventoryWarehouses(item.ItemId, item.InventorySiteId)?.FirstOrDefault();
			}
			List<UomMod> itemUomList = new();
			// Matching unit and related unit ids look up the default unit. Otherwise the units for
			// the related unit are fetched. An empty result falls back to every unit of the item,
			// passing an empty related id.
			if (item.UnitOfMeasureId == item.RelatedUnitOfMeasureId)
			{
				itemUomList = objRadius360XQuery.GetDefaultUnitOfMeasureByItemId(item.UnitOfMeasureId);
			}
			else
			{
				itemUomList = objRadius360XQuery.GetUnitOfMeasureByItemId(item.ItemId, item.RelatedUnitOfMeasureId);
			}
			if (itemUomList == null || itemUomList.Count() == 0)
			{
				itemUomList = objRadius360XQuery.GetUnitOfMeasureByItemId(item.ItemId, "");
			}
			// Only a single candidate unit overwrites the line's unit fields. With several
			// candidates the line keeps its current unit and ratio.
			if (itemUomList != null && itemUomList.Count() == 1)
			{
				item.Column5 = itemUomList.FirstOrDefault()?.UnitName;
				item.UnitOfMeasureRatio = itemUomList.FirstOrDefault().Ratio;
				item.RelatedUnitOfMeasureId = itemUomList.FirstOrDefault()?.RelatedUnitId;
				item.UnitOfMeasureId = itemUomList.FirstOrDefault()?.Id;
			}
			if (selectedInventoryItem != null)
			{
				// Base-unit quantities are divided by UnitOfMeasureRatio to give the line's unit.
				// For example, 120 base units at ratio 12 gives 10.
				item.BaseAvailableQty = objRadius360XQuery.GetTotalInventoryByItemId(item.ItemId);
				item.TotalAvailableQty = item.BaseAvailableQty / item.UnitOfMeasureRatio;
				// A free line shares stock with the paid line of the same item and takes that
				// line's site. With the same related unit, AvailableQty 10 and paid Quantity 4
				// leave 6. With different units, a paid Quantity of 2 at ratio 12 uses 24 base
				// units, so 120 base units leave (120-24)/12 = 8 in the paid line's unit. Quantity
				// is then capped at that figure.
				if (item.IsFree)
				{
					var siData = SalesOrderList.Where(x => x.IsFree == false && x.ItemId == item.ItemId).FirstOrDefault();
					if (siData != null)
					{
						item.InventorySite = siData.inventorySite;
						item.InventorySiteId = siData.InventorySiteId;
						if (item.RelatedUnitOfMeasureId == siData.RelatedUnitOfMeasureId)
						{
							item.AvailableQty = siData.AvailableQty - siData.Quantity;
						}
						else
						{
							var freeItemQty = siData.Quantity * siData.UnitOfMeasureRatio;
							item.AvailableQty = (siData.BaseAvailableQty - freeItemQty) / siData.UnitOfMeasureRatio;

						}
						item.TotalAvailableQty = siData.BaseAvailableQty / siData.UnitOfMeasureRatio;
						if (item.Quantity > item.AvailableQty)
						{
							item.Quantity = item.AvailableQty;
						}
					}
				}
				else
				{
					item.InventorySite = selectedInventoryItem.InventorySiteName;
					// For a paid line, the site's on-hand, on-sales-order and reserved quantities
					// are turned into the customer's allocatable base quantity. This replaces the
					// total-inventory figure set above, so TotalAvailableQty ends equal to
					// AvailableQty.
					item.BaseAvailableQty = objRadius360XQuery.GetAllocatedQty(item.ItemId, Customer.Id, selectedInventoryItem.QuantityOnHand, selectedInventoryItem.QuantityOnSalesOrders, selectedInventoryItem.ReserveQty);
					item.AvailableQty = item.BaseAvailableQty / item.UnitOfMeasureRatio;
					item.TotalAvailableQty = item.BaseAvailableQty / item.UnitOfMeasureRatio;
				}
				item.AvailableQtyOrgChanged();
			}
			else
			{
				// With no inventory row the line shows no site and zero availability.
				// TotalAvailableQty keeps its previous value.
				item.InventorySite = "";
				item.AvailableQty = 0;
				item.BaseAvailableQty = 0;
			}
			// Pricing runs on every path, after the stock fields are set.
			GetItemPriceByCustomer(item, false);
			string fileAttachmentPath = string.Empty;
			if (EnableProductImages)
			{
				var itemImage = MainDefinitions.ItemImageDB.GetItemsFromIdOfField("ItemId", item.ItemId).FirstOrDefault();
				if (itemImage != null)
				{
					NativeService nativeService = new();
					// Images live in an Images folder under the native app path, which is created
					// on first use. Only the path is built; the file itself is not checked.
					string rootPath = Path.Combine(nativeService.GetPath(), "Images");
					if (!Directory.Exists(rootPath))
					{
						Directory.CreateDirectory(rootPath);
					}
					fileAttachmentPath = Path.Combine(rootPath, itemImage.FileName);
				}
			}
			return fileAttachmentPath;
		}

		/// <summary>
		/// Sets ShipDate and OffSetDate to now plus the SHIP_DATE_OFF_SET days. For example, an
		/// option of "3" gives now + 3 days. An empty or non-numeric option leaves the offset at 0.
		/// </summary>
		public void GetShipOffDate()
		{
			try
			{
				DateTime shipDate = DateTime.Now;
				int offsetDays = 0;
				string setValue = Radius360XGlobal.GetClientOptionData(ClientOptionEnum.SHIP_DATE_OFF_SET);
				if (!string.IsNullOrEmpty(setValue))
				{
					int.TryParse(setValue, out offsetDays);
				}
				shipDate = shipDate.AddDays(offsetDays);
				ShipDate = shipDate;
				OffSetDate = shipDate;
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		public void GetShippingMethods()
		{
			try
			{
				// When ShippingMethods ends up empty, the ShippingMethod property is left
				// unchanged.
				ShippingMethods = new ObservableCollection<ShippingMethod>(objRadius360XQuery.GatShipMethod());
				if (ShippingMethods != null && ShippingMethods.Count > 0)
				{
					ShippingMethod = ShippingMethods.FirstOrDefault();
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// The ids "1" and "2" are matched against SalesOrder.OrdType in SetFromUnsent, so they
		/// must match the stored order types.
		/// </summary>
		public void OrderTypeList()
		{
			OrderTypes = new List<MasterMod>
			{
				new MasterMod()
				{
					Id = "1",
					Name="Normal Order"
				},
				new MasterMod()
				{
					Id = "2",
					Name="Sample Order"
				}
			};
		}

		/// <summary>
		/// Restores the header fields from the customer's stored order. Unless an order exists and
		/// shipping methods are loaded, only OrderTypes is set. A saved method id missing from the
		/// list falls back to the first method. An unparsable ship date gives DateTime.MinValue,
		/// and an unmatched order type gives null. Sales reps and totals are reloaded last.
		/// </summary>
		public void SetFromUnsent()
		{
			try
			{
				OrderTypeList();
				SalesOrder = objRadius360XQuery.GetSalesOrder(Customer?.Id);
				if (SalesOrder != null && ShippingMethods != null && ShippingMethods.Count > 0)
				{
					if (!string.IsNullOrEmpty(SalesOrder.ShipMethodId))
					{
						ShippingMethod = ShippingMethods.Where(x => x.ID == SalesOrder.ShipMethodId)?.FirstOrDefault();
						if (ShippingMethod == null)
						{
							ShippingMethod = ShippingMethods?.FirstOrDefault();
						}
					}
					if (!string.IsNullOrEmpty(SalesOrder.ShipDate))
					{
						DateTime.TryParse(SalesOrder.ShipDate, out var shipDate);
						ShipDate = shipDate;
					}
					OrderType = OrderTypes.Where(x => x.Id == SalesOrder.OrdType.ToString())?.FirstOrDefault();
					PoNumber = SalesOrder.PONumber;
					RepNotes = SalesOrder.RepNotes;
					Memo = SalesOrder.Memo;
					Message = SalesOrder.Message;
					SetSalesReps();
					GetTotal();
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Copies the stored totals for the customer's order and puts its id onto SalesOrder,
		/// creating one if needed. A negative discount is shown as 0. ST is recomputed from the
		/// stored tax details at the current group rate. Nothing changes when no totals row exists.
		/// </summary>
		public void GetTotal()
		{
			try
			{
				var data = objRadius360XQuery.GetSalesOrderTotal(Customer?.Id);
				if (data != null)
				{
					if (SalesOrder == null)
						SalesOrder = new();
					SalesOrder.Id = data.SalesOrderId;
					Gross = data.Gross;
					Discount = data.Discount>0?data.Discount:0;
					ST = objRadius360XQuery.GetTaxDetailsBySalesOrderId(SalesOrder.Id, GetSalesTaxGroupRate()).Sum(x => x.TaxAmount);
					Net = data.Net;
					Total = data.Total;
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Ribbon button Clear QTY
		/// <summary>
		/// With nothing ticked, every quantity of the order (found by the first line's Id) is
		/// cleared. With lines ticked, only their ids are cleared; these are joined as "a','b" for
		/// the query. Tax and the stored order total are then recalculated before the reload. With
		/// family automation on, family items are refreshed on both paths.
		/// </summary>
		[RelayCommand]
		public async void ClearQty()
		{
			try
			{
				if (IsVisibleBackdrop)
				{
					IsVisibleBackdrop = false;
				}
				if (!SalesOrderList.Any())
				{
					await Shell.Current.DisplayAlert("", "No Items have been added.", "Ok");
					return;
				}
				string salesOrderLineItemId = "";
				string messageString = "Do you want to clear all filled Qty fields?";
				List<NewOrderGridProperty> selectedITems = null;
				if (SalesOrderCheckBoxList.Any(x => x.IsSelectItem == true))
				{
					selectedITems = SalesOrderCheckBoxList.Where(x => x.IsSelectItem == true).ToList();
					salesOrderLineItemId = string.Join("','", selectedITems.Select(x => x.SalesOrderLineItemId).ToList());
					var count = selectedITems.Count();
					string countMessge = count == 1 ? $"{count} item filled Qty fields?" : $"{count} items filled Qty fields?";
					messageString = $"Do you want to clear {countMessge}";
				}
				if (await Shell.Current.DisplayAlert("Confirm!", messageString, "Yes", "No"))
				{
					if (string.IsNullOrEmpty(salesOrderLineItemId))
					{
						if (SalesOrderList.Count > 0)
						{
							objRadius360XQuery.ClearAllSalesOrderQty(SalesOrderList[0].Id);
							LoadData();
						}
					}
					else
					{
						IsActivityInProgres = true;
						// The short delay lets the busy indicator appear before the synchronous
						// storage work starts.
						await Task.Delay(10);
						// The order is looked up from the first selected line's Id. ST must be
						// computed before UpdateSoAndItem, because the stored total takes it as an
						// argument.
						var SOMod = MainLib.SalesOrderDB.GetItem(selectedITems[0].Id);
						objRadius360XQuery.ClearSelectedSalesOrderLineItemQty(salesOrderLineItemId);
						ST = objRadius360XQuery.GetTaxDetailsBySalesOrderId(SOMod.ID, GetSalesTaxGroupRate()).Sum(x => x.TaxAmount);
						objRadius360XQuery.UpdateSalesOrderTotalAmount(SOMod, ST, GetSalesTaxGroupRate());
						SalesOrderCheckBoxList.Clear();
						LoadData();
						IsActivityInProgres = false;
						await Task.Delay(10);
						var count = selectedITems.Count();
						string countMessge = count == 1 ? $"{count} item filled Qty has been cleared." : $"{count} items filled Qty have been cleared.";
						await Shell.Current.DisplayAlert("", countMessge ?? "", "Ok");
					}
					if (FamilyAutomationEnabled)
					{
						RefreshAllFamilyItems();
					}
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderViewModel", MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Ribbon Button TaxDetail
		/// <summary>
		/// If IsValidQuantity is set, this call only resets the flag and returns. For a sales tax
		/// group, the rate and label come from the group's first entry, so a tax named X becomes "X
		/// - 8.25%". The popup is shown for the order of the first grid line. With no Tax selected,
		/// the user is asked to pick one.
		/// </summary>
		private async void TaxDetailCalculation()
		{
			if (IsValidQuantity)
			{
				IsValidQuantity = false;
				return;
			}
			IsVisibleBackdrop = false;
			if (SalesOrderList.Count() > 0)
			{
				var currentPage = Shell.Current;
				if (Tax != null)
				{
					var taxName = Tax.Name;
					var taxRate = Tax.Rate;
					if (Tax.Type == ItemTypeEnum.SalesTaxGroup.ToString())
					{
						var salesTax = objRadius360XQuery.GetSalesTaxGroup(Tax.Id, false, "SalesTaxGroup");
						if (salesTax != null && salesTax.Count > 0)
						{
							taxRate = salesTax.FirstOrDefault().Rate;
							taxName = Tax.Name + " - " + salesTax.FirstOrDefault().Rate + "%";
						}
					}
					taxDetailPopup = new TaxDetailPopup(SalesOrderList[0].Id, taxName, taxRate);
					var result = await currentPage.ShowPopupAsync(taxDetailPopup);
					if (result != null && taxDetailPopup != null && result == "Added")
					{
						taxDetailPopup = null;
					}
				}
				else
				{
					await Shell.Current.DisplayAlert("", "Please select Sales Tax.", "Ok");
				}
			}
		}
		#endregion

		#region Image SKU Clicked
		/// <summary>
		/// The sender's BindingContext must be a grid line. The popup is shown through the
		/// dispatcher and is not awaited here. Until product images have synced, only a toast is
		/// shown.
		/// </summary>
		public void Image_Clicked(object sender)
		{
			try
			{
				if (App.ProductImagesSynced)
				{
					var mod = (sender as View).BindingContext as NewOrderGridProperty;
					if (mod != null)
					{
						mod.PopupType = "ViewImagePopUp";
						var currentPage = Shell.Current;
						Application.Current.Dispatcher.Dispatch(async () =>
						{
							var result = await currentPage.ShowPopupAsync(new ViewImagePopUp(mod.ItemId, mod.Name));
						});
					}
					return;
				}
				else
				{
					Radius360XGlobal.ShowToast("Product Image downloading is in progress. Please wait.");
					return;
				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Entry Completed
		/// <summary>
		/// The site quantity check runs only for a positive Quantity, or also a positive SQty when
		/// family automation is on. The line is then recalculated and saved. Order totals are
		/// recalculated even when the sender carried no grid line.
		/// </summary>
		public void Entry_Completed(object sender)
		{
			try
			{
				NewOrderGridProperty newOrderGridProperty = (sender as View).BindingContext as NewOrderGridProperty;
				if (newOrderGridProperty != null)
				{
					bool isAllow = FamilyAutomationEnabled ? newOrderGridProperty.Quantity > 0 || newOrderGridProperty.SQty > 0 : newOrderGridProperty.Quantity > 0;
					if (isAllow)
					{
						Radius360XGlobal.CheckQtyItemSites(newOrderGridProperty.Quantity.ToString(), Customer?.Id, newOrderGridProperty, objRadius360XQuery);
					}
					newOrderGridProperty.Calculation();
					UpdateSoAndItem(newOrderGridProperty);
				}
				Calculation();
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
			}
		}
		#endregion

		#region Entry Focused
		/// <summary>
		/// Focusing the quantity of a free, taxable line is refused unless FREE_ITEM_ST_CALCULATION
		/// is allowed. Otherwise the line is marked to be saved. Focusing SQty does nothing.
		/// </summary>
		internal async void Entry_Focused(object sender)
		{
			var mod = (sender as View).BindingContext as NewOrderGridProperty;
			if (mod != null && (sender as Entry).AutomationId == "Quantity")
			{
				if (mod.IsFree && mod.Taxable == 1 && !Radius360XGlobal.IsAllow(ClientOptionEnum.FREE_ITEM_ST_CALCULATION))
				{
					(sender as Entry).Unfocus();
					await Shell.Current.DisplayAlert("", "Discounted item, please make it non tax.", "OK");
					return;
				}
				mod.IsNeedToSave = true;
				return;
			}
			else if (mod != null && (sender as Entry).AutomationId == "SQty")
			{
				return;
			}
		}
		#endregion
		#region Entry Unfocused
		public async void Entry_Unfocused(object sender)
		{
			await Task.Run(async () =>
			{
				var mod = (sender as View).BindingContext as NewOrderGridProperty;
				if (mod != null && (sender as Entry).AutomationId == "Quantity")
				{
					bool isQtyAndSQtyNotNull = mod.Quantity == null && mod.SQty == null;
					mod.Quantity = Convert.ToDouble(mod.Quantity);
					mod.SQty = Convert.ToDouble(mod.SQty);
					if (!string.IsNullOrEmpty(mod.Quantity.ToString()) && !isQtyAndSQtyNotNull)
					{
						// A line with no quantity and no loose units is deleted
						// from storage rather than saved with zeros; the order's
						// totals are then worked out again from the lines left.
						if (mod.Quantity == 0 && mod.SQty == 0)
						{
							objRadius360XQuery.DeletesalesOrderLineItemById(mod.SalesOrderLineItemId);
							UpdateSoAndItem(mod);
							LoadData();
						}
						else if (mod.IsFree == false)
						{
							// The inventory check applies only when CHECK_INVENTORY_QTY is "1". A
							// failed check returns before saving, so neither the line nor the
							// order totals are updated.
							if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.CHECK_INVENTORY_QTY)) &&
								Radius360XGlobal.GetClientOptionData(ClientOptionEnum.CHECK_INVENTORY_QTY) == 1.ToString())
							{
								Radius360XGlobal.CheckQtyItemSites(mod.Quantity.ToString(), Customer?.Id, mod, objRadius360XQuery);
								if (mod.IsValidQuantity == false)
								{
									Task.WaitAll();
									return;
								}
							}
							if (FamilyAutomationEnabled)
							{
								// Loose units (SQty) roll up into whole cases once they reach
								// ItemCount. Example: ItemCount 12, SQty 30 adds 2 whole cases to
								// Quantity and leaves SQty at 6.
								if (mod.ItemCount > 0 && mod.SQty >= mod.ItemCount)
								{
									mod.Quantity += Math.Floor(mod.SQty / mod.ItemCount);
									mod.SQty %= mod.ItemCount;
								}
								// Every line sharing the family code counts toward the family
								// total, as in ExecuteFamilyAutomation.
								var familyListData = new ObservableCollection<NewOrderGridProperty>(SalesOrderList.Where(x => x.FamilyCode == mod.FamilyCode).ToList());
								if (familyListData.Any())
								{
									// The family total counts whole cases only, not loose units.
									// Each member gets the highest tier whose threshold is at or
									// below that total; with tiers 1, 5 and 10 and a total of 7,
									// tier 5 applies. Every family line is saved, even one with no
									// tier.
									double totalFamilyQty = familyListData.Sum(x => x.Quantity);
									foreach (var item in familyListData)
									{
										var priceList = objRadius360XQuery.GetPriceLevelPerItemByItemId(item.ItemId, item.SalesPrice, 0, "", item.SPrice);
										if (priceList != null && priceList.Count > 0)
										{
											if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
											{
												// Per-case conversion divides each threshold by the
												// item's ItemCount and rounds it, so 24 units at 12
												// per case becomes 2. The label is rebuilt as
												// "2-$price", and the models in the list are changed
												// in place.
												priceList = priceList.Select((model) =>
												{
													model.Name = Math.Round(double.Parse(model.Name) / item.ItemCount).ToString();
													model.PriceLavelPrice = model.Name + "-" + "$" + model.CustomPrice;
													return model;
												}).ToList();
											}
											var previousRange = new ObservableCollection<PriceLevelPerItemModel>(priceList).Where(x => double.Parse(x.Name) <= totalFamilyQty).OrderByDescending(x => double.Parse(x.Name)).FirstOrDefault();
											if (previousRange != null)
											{
												item.Column8 = previousRange.PriceLavelPrice;
												item.PriceLevelName = previousRange.PriceLavelPrice;
												item.Rate = previousRange.CustomPrice;
												item.PriceLevelId = previousRange.PriceLevelId;
												item.SPrice = previousRange.SPrice;
												item.Calculation();
												GetItemPriceByCustomer(item, true);
											}
										}
										UpdateSoAndItem(item);
									}
								}
							}
							else
							{
								mod.Calculation();
								UpdateSoAndItem(mod);
							}
						}
					}
					else
					{
						mod.Quantity = 0;
						mod.SQty = 0;
						mod.Calculation();
						UpdateSoAndItem(mod);
					}
					Calculation();
				}
			});		
		}

		/// <summary>
		/// Applies the same case roll-up and tier repricing as Entry_Unfocused, for callers outside
		/// the entry events. Results are rounded. Only lines that find a tier are saved, and the
		/// order totals are recalculated after each one. Nothing happens when family automation is
		/// off.
		/// </summary>
		public void ExecuteFamilyAutomation(NewOrderGridProperty mod)
		{
			if (FamilyAutomationEnabled)
			{
				// Same roll-up as in Entry_Unfocused. Example: ItemCount 12, Quantity 1, SQty 30
				// gives Quantity 3 and SQty 6.
				if (mod.ItemCount > 0 && mod.SQty >= mod.ItemCount)
				{
					mod.Quantity = Math.Round(mod.Quantity + Math.Floor(mod.SQty / mod.ItemCount));
					mod.SQty = Math.Round(mod.SQty % mod.ItemCount);
				}
				var familyListData = SalesOrderList.Where(x => x.FamilyCode == mod.FamilyCode).ToObservableCollection();
				if (familyListData.Any())
				{
					double totalFamilyQty = familyListData.Sum(x => x.Quantity);
					foreach (var item in familyListData)
					{
						var priceList = objRadius360XQuery.GetPriceLevelPerItemByItemId(item.ItemId, item.SalesPrice, 0, "", item.SPrice);
						if (priceList != null && priceList.Count > 0)
						{
							if (Radius360XGlobal.IsAllow(ClientOptionEnum.CONVERT_PRICE_RANGE_PER_CASE))
							{
								priceList = priceList.Select((model) =>
								{
									model.Name = Math.Round(double.Parse(model.Name) / item.ItemCount).ToString();
									model.PriceLavelPrice = model.Name + "- $" + model.CustomPrice;
									return model;
								}).ToList();
							}
							var previousRange = new ObservableCollection<PriceLevelPerItemModel>(priceList).Where(x => double.Parse(x.Name) <= totalFamilyQty).OrderByDescending(x => double.Parse(x.Name)).FirstOrDefault();
							if (previousRange != null)
							{
								item.Column8 = previousRange.PriceLavelPrice;
								item.PriceLevelName = previousRange.PriceLavelPrice;
								item.Rate = previousRange.CustomPrice;
								item.PriceLevelId = previousRange.PriceLevelId;
								item.SPrice = previousRange.SPrice;
								item.Calculation();
								GetItemPriceByCustomer(item, true);
								UpdateSoAndItem(item);
								Calculation();
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
