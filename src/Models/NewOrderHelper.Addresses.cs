/*
 * Sends sales-order documents still flagged as pending to the server and clears the flag on the
 * IDs the server returns. It also loads a customer's shipping addresses and sales-tax choices into
 * the order, formats shipping and billing addresses as comma-separated text, refreshes family
 * automation once per family code, and toggles filter flags. These members share the class's
 * Customer, SalesOrder, Total, ShippingAddress and Taxes state.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.AppCenter.Crashes;
using Microsoft.Maui.Dispatching;
using Newtonsoft.Json;
using BelraTro.Services;
using System.Collections.ObjectModel;
using System.Reflection;
using Telerik.Maui.Controls.Compatibility;
namespace BelraTro.Models
{
	public partial class NewOrderHelper : BBaseViewModel, IStepper
	{


		#region Properties
		#endregion

		#region Upload Files
		/// <summary>
		/// Returns "done" when nothing is pending or when the server replies with a JSON list. It
		/// returns an empty string on an exception, on "Bad Request" or "Duplicate Device", on an
		/// empty reply, or on JSON that is not a list.
		/// </summary>
		private string SendSalesOrederDocumentsOnServer()
		{
			string result = "";
			try
			{

				var _allLogData = (List<SOIDocument>)MainDefinitions.SOIDocumentDB.GetItemsFromIdOfField("SyncPending", "1");
				if (_allLogData.Count == 0)
					return "done";

				// All pending documents go in one body, keyed by the first document's ID. Reading
				// .Result blocks the caller until the request completes.
				string response = HttpService.HTTP_BULK_PUT(_allLogData[0].ID, "SOIDocument", JsonConvert.SerializeObject(_allLogData)).Result;

				// Nothing is updated for these replies, so the documents keep SyncPending = 1 and
				// are selected again by the next call's query.
				if (response == "Bad Request" || response == "Duplicate Device")
				{

				}
				else if (!string.IsNullOrEmpty(response))
				{

					// Each element of the reply is treated as a document ID. A new SOIDocument
					// carrying only that ID and SyncPending = 0 is passed to UpdateEditted.
					if (JsonConvert.DeserializeObject(response) is System.Collections.IEnumerable list)
					{
						foreach (var item in list)
						{
							var _tempData = new SOIDocument();
							_tempData.ID = item.ToString();
							_tempData.SyncPending = 0;
							MainDefinitions.SOIDocumentDB.UpdateEditted(_tempData);
						}
						result = "done";

					}

				}
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderConfirmViewModel", "SendSalesOrederDocumentsOnServer", "");
			}

			return result;
		}
		#endregion
		#region Loading and selection of Addresses and shippping Addresses
		/// <summary>
		/// Nothing is loaded unless Customer and its Id are set. The credit-limit check runs only
		/// when the order Total is positive.
		/// </summary>
		public void GetShippingAddress()
		{
			try
			{
				if (Customer != null)
				{


					if (!String.IsNullOrEmpty(Customer?.Id))
					{
						if (Total > 0)
						{
							CheckCreditLimit(0);
						}
						ShippingAddress = new List<CustomerShippingAddressMod>(objRadius360XQuery.GetCustomerShippingAddress(Customer?.Id, "", Customer?.ParentId));
						if (ShippingAddress != null && ShippingAddress.Count > 0)
						{
							// Address choice goes in order: the saved order's ShippingAddressId,
							// then the customer's DefaultShipToId, then the first address. For
							// example, with no saved order and no matching default, the first
							// address in the list is chosen.
							if (SalesOrder != null && !String.IsNullOrEmpty(SalesOrder.ShippingAddressId))
							{
								SelectedShippingAddress = ShippingAddress.Where(x => x.Id == SalesOrder.ShippingAddressId)?.FirstOrDefault();
							}
							else
							{
								SelectedShippingAddress = ShippingAddress.Where(x => x.Id == Customer?.DefaultShipToId)?.FirstOrDefault();
								if (SelectedShippingAddress == null)
								{
									SelectedShippingAddress = ShippingAddress.FirstOrDefault();
								}
							}
						}

						if (Radius360XGlobal.IsAllow(ClientOptionEnum.IS_ALLOW_SALES_TAX))
						{
							Taxes = new List<MasterMod>(objRadius360XQuery.GetSalesTax(""));
							// The "Non Taxable" entry is added at index 0 with no Id assigned,
							// ahead of the loaded sales taxes.
							Taxes?.Insert(0, new MasterMod { Name = "Non Taxable" });
							if (Taxes != null && Taxes.Count > 0 && SalesOrder != null)
							{
								// If no entry matches the order's TaxItemId, Tax becomes null.
								Tax = Taxes.Where(x => x.Id == SalesOrder.TaxItemId).FirstOrDefault();
							}
						}
					}

				}
			}
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, "NewOrderHelper", MethodBase.GetCurrentMethod().Name, "");
			}
		}



		/// <summary>
		/// Empty parts are skipped, and each later part is prefixed with ", ". For example, Name
		/// "Acme", empty Addr1 and City "Austin" give "Acme, Austin". An empty Name with Addr1 "1
		/// Main" gives ", 1 Main". A null customer is logged, and "" is returned.
		/// </summary>
		public string GetStringAddress(CustomerShippingAddress customer)
		{

			string Address = "";
			try
			{
				Address += string.IsNullOrEmpty(customer.Name) ? "" : customer.Name;
				Address += string.IsNullOrEmpty(customer.Addr1) ? "" : ", " + customer.Addr1;
				Address += string.IsNullOrEmpty(customer.Addr2) ? "" : ", " + customer.Addr2;
				Address += string.IsNullOrEmpty(customer.Addr3) ? "" : ", " + customer.Addr3;
				Address += string.IsNullOrEmpty(customer.Addr4) ? "" : ", " + customer.Addr4;
				Address += string.IsNullOrEmpty(customer.Addr5) ? "" : ", " + customer.Addr5;
				Address += string.IsNullOrEmpty(customer.City) ? "" : ", " + customer.City;
				Address += string.IsNullOrEmpty(customer.State) ? "" : ", " + customer.State;
				Address += string.IsNullOrEmpty(customer.Country) ? "" : ", " + customer.Country;
				Address += string.IsNullOrEmpty(customer.PostalCode) ? "" : ", " + customer.PostalCode;
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderHelper", MethodBase.GetCurrentMethod().Name, "");
			}
			return Address;
		}

		/// <summary>
		/// Uses the same joining rules as GetStringAddress, applied to the billing fields.
		/// </summary>
		public string GetBillAddress(CustomerModel customer)
		{

			string Address = "";
			try
			{
				Address += string.IsNullOrEmpty(customer.BillingAddress) ? "" : customer.BillingAddress;
				Address += string.IsNullOrEmpty(customer.BillingLine1) ? "" : ", " + customer.BillingLine1;
				Address += string.IsNullOrEmpty(customer.BillingLine2) ? "" : ", " + customer.BillingLine2;
				Address += string.IsNullOrEmpty(customer.BillingLine3) ? "" : ", " + customer.BillingLine3;
				Address += string.IsNullOrEmpty(customer.BillingLine4) ? "" : ", " + customer.BillingLine4;
				Address += string.IsNullOrEmpty(customer.BillingLine5) ? "" : ", " + customer.BillingLine5;
				Address += string.IsNullOrEmpty(customer.BillingCity) ? "" : ", " + customer.BillingCity;
				Address += string.IsNullOrEmpty(customer.BillingState) ? "" : ", " + customer.BillingState;
				Address += string.IsNullOrEmpty(customer.BillingCountry) ? "" : ", " + customer.BillingCountry;
				Address += string.IsNullOrEmpty(customer.BillingPostalCode) ? "" : ", " + customer.BillingPostalCode;
			}
			catch (Exception ex)
			{
				AppErrorLogs(ex, "NewOrderHelper", MethodBase.GetCurrentMethod().Name, "");
			}
			return Address;
		}

		#endregion
		#region Other
		private void RefreshAllFamilyItems()
		{
			// Keeps the first item for each FamilyCode in list order, so
			// UpdateFamilyAutomationItems runs once per family.
			SalesOrderList.GroupBy(item => item.FamilyCode)
					  .Select(group => group.First())
					  .ToList()
					  .ForEach(mod => UpdateFamilyAutomationItems(mod));

		}

		#endregion 
		#region Filters

		public void HandleItemSelection(OrderFlag selectedItem)
		{

			// Flips the current selection, so calling it twice restores the original state.
			selectedItem.IsSelected = !selectedItem.IsSelected;
		}


		#endregion
	}
}
