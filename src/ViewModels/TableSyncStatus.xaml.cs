/*
 * Shows the table synchronisation status grid and runs synchronisation for the local database.
 * GetData loads the rows from a query, and Search filters them into a new collection while keeping
 * the unfiltered one. FullReset walks a fixed array of model instances; some tables are uploaded
 * first, and each table is then downloaded and its local table reset. Selecting a grid row asks
 * for confirmation and syncs that one table through reflection, together with its parent or child
 * tables. Both paths share the global IsUpdateStart flag and the busy indicator: they are set
 * before the work, cleared on the main thread afterwards, and GetData then refreshes the grid.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using BelraTro.Models;
using BelraTro.Services;
using System.Collections.ObjectModel;
using System.Reflection;
using CommunityToolkit.Maui.Core.Extensions;
using Telerik.Maui.Controls.Compatibility.DataGrid;

namespace BelraTro.ViewModels;

public partial class TableSyncStatusViewModel : BBaseViewModel
{
    /// <summary>
    /// Rows bound to the grid. Search and GetData replace this collection rather than editing it,
    /// so a filter never removes rows from the source list.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<TableSyncDate> tableSyncDataList;

    /// <summary>
    /// Unfiltered rows used by Search. Right after GetData it is the same collection instance as
    /// TableSyncDataList; the two differ only once Search assigns a filtered collection.
    /// </summary>
    [ObservableProperty]
    ObservableCollection<TableSyncDate> tableSyncDateListCopy;

    /// <summary>
    /// FullReset sends its requests in this array's order. It reads only m_sAPITableName, for the
    /// server, and m_sTableName, for the local table, from each instance.
    /// </summary>
    GenericItem[] masterTable = new GenericItem[]
    {
        new UnitOfMeasure(),
        new Item(),
        new PriceLevel(),
        new PriceLevelPerItem(),
        new InventorySite(),
        new ShippingMethod(),
        new SalesRepCustomerRelation(),
        new ItemType(),
        new Customer(),
        new Allocation(),
        new CustomerShippingAddress(),
        new PaymentMethod(), 
        new ClientOption(),
        new ItemSite(),
        new SalesRep(),
        new MasterMenuCustom(),
        new MasterButtonCustom(),
        new MasterGridCustom(),
        new ItemImage(),
        new Invoice(),
        new InvoiceLineItem(),
        new OrderGuideItem(),
        new Term(),
        new SalesOrder(),
        new SalesOrderLineItem(),
        new SalesOrderSupTbl(),
        new SOLineItemSupTbl(),
        new ScheduledCall(),
        new UnitOfMeasure(),
        new LoaderDriverMap(),
        new User(),
        new Customer(),
        new CustomerPriceList(),
        new CustomerType(),
        new UnitOfMeasureDefaultUnit(),
        new ReceivePayment(),
        new ReceivePaymentApplyTo(),
        new ItemLineItem(),
        new CustomerCustomFieldsData(),
        new CustomField(),
        new CustomFieldsAssignTo()
    };

    public TableSyncStatusViewModel() : base()
    {
        SetDynamicProperty("TableSyncStatus", "TableSyncStatusGrid", "");
    }

    [RelayCommand]
    async Task FullReset()
    {
        // When offline, only a toast is shown and no flag or indicator changes.
        if (Radius360XGlobal.IsConnection())
        {
            string UpdateFrequency = "";
            var user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
            if (user != null && !string.IsNullOrEmpty(user.UpdateFrequency))
            {
                UpdateFrequency = user.UpdateFrequency;
            }
            // Another update blocks this one only when the user's UpdateFrequency is not "Use
            // Update Button". With no user, or an empty setting, the value stays "" and the block
            // applies. With "Use Update Button", the reset proceeds even while IsUpdateStart is
            // set.
            if (UpdateFrequency != "Use Update Button" && Radius360XGlobal.IsUpdateStart)
            {
                await Application.Current.MainPage.DisplayAlert("Alert!", "Update in Progress.", "Ok");
                return;
            }

            // Set before the loop, so the same guard in SyncExecute, or in a second FullReset,
            // turns away a run that starts meanwhile.
            Radius360XGlobal.IsUpdateStart = true;

            IsActivityInProgres = true;
            App.ResetTimer();
            await Task.Delay(1); // give a moment for UI to update

            foreach (var target_table in masterTable)
            {
                try
                {
                    // Tables with these API names are uploaded first and downloaded only if the
                    // upload replies exactly "done". Any other reply skips that table's download.
                    // All other tables are downloaded directly.
                    if (target_table.m_sAPITableName == "Item" || target_table.m_sAPITableName == "Customer"
                        || target_table.m_sAPITableName == "InvoiceLineItem" || target_table.m_sAPITableName == "ItemImage"
                        || target_table.m_sAPITableName == "Driver" || target_table.m_sAPITableName == "Territory"
                        || target_table.m_sAPITableName == "Address" || target_table.m_sAPITableName == "ClientOption")
                    {
                        var response = await HttpService.UpdateToServer(target_table.m_sAPITableName);
                        if (response == "done")
                        {
                            var responseGetItem = await HttpService.GetFromServer(target_table.m_sAPITableName);
                            var tableName = target_table.m_sTableName;
                            if (responseGetItem != null && responseGetItem.Length > 0)
                            {
                                // A null or empty download leaves the local table as it is.
                                HttpService.Full_Reset_LocalDB(tableName, responseGetItem, "Full Reset Count: ");
                            }
                        }
                    }
                    else
                    {
                        // Without an upload, the download runs for every remaining table, and its
                        // result is checked the same way before the local reset.
                        var responseGetItem = await HttpService.GetFromServer(target_table.m_sAPITableName);
                        if (responseGetItem != null && responseGetItem.Length > 0)
                        {
                            HttpService.Full_Reset_LocalDB(target_table.m_sTableName, responseGetItem, "Full Reset Count: ");
                        }
                    }
                }
                catch (HttpRequestException ex)
                {
                    // Both handlers only log and move on, so one failing table does not stop the
                    // rest. IsUpdateStart is still cleared after the loop.
                    Logger.LogInfo(target_table.m_sTableName, ex.Message);
                }
                catch (Exception ex)
                {
                    Logger.LogInfo(target_table.m_sTableName, ex.Message);
                }
            }
            // Schedule this on the main thread so UI updates correctly
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(1);
                // Cleared only after every table has been tried. GetData then reloads the rows so
                // the grid shows the new sync dates.
                IsActivityInProgres = false;
                App.ResetTimer();
                Radius360XGlobal.IsUpdateStart = false;
                GetData();
            });
        }
        else
        {
            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
        }
    }

    private List<Customer> GetCustomersFromIdOfField(string fieldName, string value)
    {
        return MainDefinitions.CustomerDB.GetItemsFromIdOfField(fieldName, value);
    }

    private void UpdateCustomer(Customer customer)
    {
        MainDefinitions.CustomerDB.UpdateEditted(customer);
    }

    public void GetData()
    {
        // Builds a fresh collection from the query and points the search copy at it, which also
        // clears any active filter.
        TableSyncDataList = new ObservableCollection<TableSyncDate>(objRadius360XQuery.TableSyncDates());
        TableSyncDateListCopy = TableSyncDataList;
    }

    internal async void ItemDataGrid_SelectionChanged(object sender, DataGridSelectionChangedEventArgs e)
    {
        // AddedItems is empty when the selection is cleared, so the result is null and nothing
        // happens.
        TableSyncDate selectedSync = e.AddedItems.Cast<TableSyncDate>().FirstOrDefault();

        if(selectedSync == null) return;

        if (Radius360XGlobal.IsConnection())
        {
            // The table name shown here is the same Name that SyncExecute uses to find the model
            // type.
            bool answer = await Application.Current.MainPage.DisplayAlert("Alert", "Would you like to Sync " + selectedSync.Name + "?", "Yes", "No");

            if (answer == true)
            {
                // SyncExecute is async void and is not awaited, so this handler returns while the
                // sync is still running.
                SyncExecute(selectedSync);
            }
        }
        else
        {
            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
        }
    }

    private async void SyncExecute(TableSyncDate sender)
    {
        string UpdateFrequency = "";
        var user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
        if (user != null && !string.IsNullOrEmpty(user.UpdateFrequency))
        {
            UpdateFrequency = user.UpdateFrequency;
        }
        // Same guard as in FullReset, based on the logged-in user's UpdateFrequency.
        if (UpdateFrequency != "Use Update Button" && Radius360XGlobal.IsUpdateStart)
        {
            await Application.Current.MainPage.DisplayAlert("Alert!", "Update in Progress.", "Ok");
            return;
        }

        Radius360XGlobal.IsUpdateStart = true;

        IsActivityInProgres = true;
        App.ResetTimer();
        await Task.Delay(1); // give a moment for UI to update


        // Connection is checked again because it may have dropped during the confirmation dialog.
        // When it has, IsUpdateStart and the busy indicator set above are cleared again.
        if (Radius360XGlobal.IsConnection())
        {
            bool IsGreater = false;
            // The row Name must match a model class name. For example, "Item" resolves first as
            // BelraTro.Models.Item and otherwise as BelraTro.Item.
            var type = Type.GetType("BelraTro.Models." + sender.Name);
            if (type == null)
            {
                type = Type.GetType("BelraTro." + sender.Name);
            }
            FieldInfo fieldInfoValue = type.GetField("m_sAPITableName");
            var modelInstance = Activator.CreateInstance(type);
            // The API table name is read from a newly created instance. It is used both as the
            // server name and as the local table name passed to Full_Reset_LocalDB in this method.
            string fieldValue = (string)fieldInfoValue.GetValue(modelInstance);
            // Whether a ParentModel property exists picks the path. Without one, the model syncs
            // itself and then its Children. With one, the parent type syncs first and then the
            // model itself.
            PropertyInfo parentField = type.GetProperty("ParentModel");

            PropertyInfo IsPut = type.GetProperty("IsPut");
            string PutOperationResponse = "";
            if (parentField == null)
            {
                PropertyInfo childField = type.GetProperty("Children");

                // When the model has neither ParentModel nor Children, no request is made, but the
                // indicator and flag are still cleared below.
                if (childField != null)
                {

                    if (IsPut != null)
                    {
                        // Uploads only when the model's IsPut returns true. The reply is then
                        // tested for "done" before any download happens.
                        if ((bool)IsPut.GetValue(modelInstance))
                        {
                            PutOperationResponse = await HttpService.UpdateToServer(fieldValue);
                        }

                        // A model with IsPut defined but false does not upload and goes straight
                        // to the download; one that uploads downloads only after a "done" reply.
                        if (!(bool)IsPut.GetValue(modelInstance) || PutOperationResponse.Equals("done"))
                        {
                            IsGreater = true;
                        }
                        else
                        {
                            IsGreater = false;
                        }
                    }
                    else
                    {
                        IsGreater = true;
                    }
                    if (IsGreater)
                    {
                        // IsGreater and PutOperationResponse are cleared here and then carried
                        // from one child to the next.
                        IsGreater = false;
                        PutOperationResponse = "";
                        // Children holds Type objects. Each is created with no arguments and read
                        // for its own m_sAPITableName and optional IsPut.
                        List<Type> childFieldValue = (List<Type>)childField.GetValue(modelInstance);
                        string responseGetItem = await HttpService.GetFromServer(fieldValue);
                        // Children are processed only when the model's own download is non-empty.
                        if (responseGetItem.Length > 0)
                        {
                            HttpService.Full_Reset_LocalDB(fieldValue, responseGetItem);
                            foreach (Type childModel in childFieldValue)
                            {
                                FieldInfo childFieldInfoValue = childModel.GetField("m_sAPITableName");
                                var childModelInstance = Activator.CreateInstance(childModel);
                                string childValue = (string)childFieldInfoValue.GetValue(childModelInstance);

                                PropertyInfo childIsPut = childModel.GetProperty("IsPut");

                                if (childIsPut != null)
                                {
                                    var childInstance = Activator.CreateInstance(childModel);
                                    // IsPut is read from a second new instance of the child type,
                                    // not from the one used for the API name.
                                    if ((bool)childIsPut.GetValue(childInstance))
                                    {
                                        PutOperationResponse = await HttpService.UpdateToServer(childValue);
                                    }

                                    if (!(bool)childIsPut.GetValue(childInstance) || PutOperationResponse.Equals("done"))
                                    {
                                        IsGreater = true;
                                    }
                                    else
                                    {
                                        IsGreater = false;
                                    }
                                }
                                else
                                {
                                    IsGreater = true;
                                }
                                if (IsGreater)
                                {
                                    string responseChildGetItem = await HttpService.GetFromServer(childValue);

                                    // A child's empty or null download leaves its local table
                                    // unchanged, and the loop continues with the next child.
                                    if (responseChildGetItem != null && responseChildGetItem.Length > 0)
                                    {
                                        HttpService.Full_Reset_LocalDB(childValue, responseChildGetItem);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            else
            {
                // IsPut is looked up on the parent's declared property type, and an instance of
                // that type is created to read it.
                PropertyInfo IsPutParent = parentField.PropertyType.GetProperty("IsPut");
                var parentModelInstance = Activator.CreateInstance(parentField.PropertyType);
                // Requests for the parent use its type name, not its m_sAPITableName.
                string parentValue = parentField.PropertyType.Name;

                if (IsPutParent != null)
                {
                    if ((bool)IsPutParent.GetValue(parentModelInstance))
                    {
                        PutOperationResponse = await HttpService.UpdateToServer(parentValue);
                    }

                    if (!(bool)IsPutParent.GetValue(parentModelInstance) || PutOperationResponse.Equals("done"))
                    {
                        IsGreater = true;
                    }
                    else
                    {
                        IsGreater = false;
                    }
                }
                else
                {
                    IsGreater = true;
                }

                if (IsGreater)
                {
                    string sProductString = await HttpService.GetFromServer(parentValue);
                    // A reply that contains "[]" anywhere skips the reset, as does an empty reply.
                    // In both cases the model itself is still synced below.
                    if (sProductString.Length > 0 && !sProductString.Contains("[]"))
                    {
                        HttpService.Full_Reset_LocalDB(parentValue, sProductString);
                    }
                    // The model itself is reached only after the parent's upload replied "done" or
                    // was not needed. Its own upload uses the same IsPut rule.
                    if (IsPut != null)
                    {
                        if ((bool)IsPut.GetValue(modelInstance))
                        {
                            PutOperationResponse = await HttpService.UpdateToServer(fieldValue);
                        }

                        if (!(bool)IsPut.GetValue(modelInstance) || PutOperationResponse.Equals("done"))
                        {
                            IsGreater = true;
                        }
                        else
                        {
                            IsGreater = false;
                        }
                    }
                    else
                    {
                        IsGreater = true;
                    }
                    if (IsGreater)
                    {
                        string selfSProductString = await HttpService.GetFromServer(fieldValue);
                        // The same empty and "[]" rule as for the parent applies to the model's
                        // own download.
                        if (selfSProductString.Length > 0 && !selfSProductString.Contains("[]"))
                        {
                            HttpService.Full_Reset_LocalDB(fieldValue, selfSProductString);
                        }
                    }
                }
            }

            await Task.Delay(1); // give a moment for UI to update

            // Cleanup runs on the main thread because the indicator and grid collection are bound
            // to the UI. GetData shows the new sync date.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                IsActivityInProgres = false;
                App.ResetTimer();
                Radius360XGlobal.IsUpdateStart = false;
                GetData();
            });
        }
        else if(Radius360XGlobal.IsDemoUser)
        {
            // Reached when the connection check fails for a demo user. The flag and indicator set
            // above are released so later syncs are not blocked.
            IsActivityInProgres = false;
            Radius360XGlobal.IsUpdateStart = false;
            Radius360XGlobal.ShowToast("Not Allow with demo user");
        }
        else
        {
            // Releases the flag and indicator that were set before the second connection check.
            IsActivityInProgres = false;
            Radius360XGlobal.IsUpdateStart = false;
            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
        }
    }

    [RelayCommand]
    void Search(string tSearch)
    {
        // Case-insensitive substring match on Name. For example, "cust" keeps "Customer" and
        // "CustomerType".
        if (tSearch.Length > 0)
        {

            IEnumerable<TableSyncDate> tSync = TableSyncDateListCopy.Where(item =>
                item.Name.Contains(tSearch, StringComparison.CurrentCultureIgnoreCase));
            // A new collection is assigned, so TableSyncDateListCopy keeps every row for the next
            // search.
            TableSyncDataList = tSync.ToObservableCollection();
        }
        else
        {
            // An empty search restores the full list.
            TableSyncDataList = TableSyncDateListCopy;
        }
    }
}

/// <summary>
/// One grid row as returned by the TableSyncDates query. Its properties are plain and settable and
/// carry no logic.
/// </summary>
public class TableSyncDate
{
    public string Name { get; set; }
    public string Date { get; set; }
    public string TimeModified { get; set; }
    public string LastModified { get; set; }
    public string LastRun { get; set; }
    public string Message { get; set; }
    public int Status { get; set; }
    public bool SyncIsVisible { get; set; }
    public int PendingCount { get; set; }
}
