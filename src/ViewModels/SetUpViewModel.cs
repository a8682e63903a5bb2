/*
 * Backs a setup screen whose relay commands re-download configuration tables, run a full sync,
 * export and import the local SQLite databases through Firebase Storage, push pending image and
 * item rows, download product image files, wipe local data and save a step quantity. Each long
 * operation sets the shared IsActivityInProgres flag before its work and clears it in a finally
 * block, a sync callback or the SyncDone message. Every command that calls
 * CheckProgramIdFromUserManagment(true) has the same fallback when the check is false: it deletes
 * this login's databases and quits the app. Import runs in this order: download, then
 * ProcessFullDatabaseSqliteFile, then SaveAsMasterDatabase, which refreshes the login user and the
 * role flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Firebase.Storage;
using Microsoft.AppCenter.Analytics;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelraTro.Generics;
using BelraTro.Helpers;
using BelraTro.Models;
using BelraTro.PopUpPages;
using BelraTro.Services;
using BelraTro.Views;
using SQLite;
using Telerik.Maui.Controls;
namespace BelraTro.ViewModels;

public partial class SetUpViewModel : BBaseViewModel
{
    /// <summary>
    /// Log tag passed to every Logger call in this class. The constructor sets it to "SetupView".
    /// </summary>
    readonly string TAG;
    /// <summary>
    /// Created lazily inside the program-check fallback branches and used there to test for and
    /// delete the login's master databases. It is separate from g_nativeService, which the export,
    /// import and reset paths use.
    /// </summary>
    NativeService nativeService;
    /// <summary>
    /// Created in the constructor and re-created on demand where a method finds it null. It
    /// supplies the database file names, the local storage path and the deletions done by
    /// ResetDatabase.
    /// </summary>
    NativeService? g_nativeService;
    /// <summary>
    /// Each [ObservableProperty] field gets a generated public property that raises change
    /// notifications. StepQty is the bound value that StepQtySave writes to the global and to the
    /// STEP_QTY client option.
    /// </summary>
    [ObservableProperty]
    int stepQty;
    /// <summary>
    /// True while images are uploaded or downloaded. The finally blocks of UploadProductImages and
    /// GetProductImagesFromFireBase set it back to false.
    /// </summary>
    [ObservableProperty]
    bool isLoadingMoreItems;
    [ObservableProperty]
    bool isDisplayPopup;
    /// <summary>
    /// Set once in the constructor from the ENABLE_PRODUCT_IMAGES client option through
    /// Radius360XGlobal.IsAllow.
    /// </summary>
    [ObservableProperty]
    bool enableProductImages;
    /// <summary>
    /// ClosePopupOnResize closes this popup when the field is set and does nothing when it is null.
    /// </summary>
    public SyncFrequencyPopup? syncFrequencyPopup;

    /// <summary>
    /// Wires the SyncDone message to UpdateCallback, then picks the starting StepQty and the
    /// product-image switch. A failure is logged and leaves whatever was assigned before it.
    /// </summary>
    public SetUpViewModel()
    {
        TAG = "SetupView";
        try
        {
            g_nativeService = new NativeService();
            // WeakReferenceMessenger throws when a recipient registers twice for the same message
            // type and token. The recipient here is the same string literal for every instance, so
            // unregistering first lets each newly built view model take over the handler.
            WeakReferenceMessenger.Default.Unregister<string, string>("SyncDone", "TOFROMDone");
            // A string message sent on the TOFROMDone channel ends the busy state the same way
            // SyncAll's callback does, whatever the message text.
            WeakReferenceMessenger.Default.Register<string, string>("SyncDone", "TOFROMDone", (r, args) =>
            {
                UpdateCallback("ok", null);
            });
            // StepQty is chosen in this order: the cached global when it is above zero, then the
            // STEP_QTY client option when it is non-empty, and otherwise 1.
            int defaultStep = 1;
            if (Radius360XGlobal.StepQty > 0)
            {
                StepQty = Radius360XGlobal.StepQty;
            }
            else if (!string.IsNullOrEmpty(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.STEP_QTY)))
            {
                // TryParse writes 0 to defaultStep when the text is not a number. So an option of
                // "abc" gives StepQty 0 and caches 0, and because the global stays at 0 the option
                // is read again next time. An option of "5" gives 5 in both places.
                int.TryParse(Radius360XGlobal.GetClientOptionData(ClientOptionEnum.STEP_QTY), out defaultStep);
                Radius360XGlobal.StepQty = defaultStep;
                StepQty = defaultStep;   
            }
            else
            {
                StepQty = defaultStep;  
            }
            EnableProductImages =  Radius360XGlobal.IsAllow(ClientOptionEnum.ENABLE_PRODUCT_IMAGES);
        }
        catch (Exception e)
        {
            // Any exception above is logged under this class and method name. Properties not yet
            // assigned keep their field defaults.
            AppErrorLogs(e, "SetUpViewModel", "Constructor");
        }
    }

    /// <summary>
    /// Re-downloads the grid, button, menu and client-option tables and writes them locally. After
    /// a success alert, it rebuilds the shell when the menu-changed flag is set.
    /// </summary>
    [RelayCommand]
    private async Task UpdateAppSetting(object obj)
    {
        try
        {
            // Without a connection, only a toast is shown and nothing is downloaded.
            if (Radius360XGlobal.IsConnection())
            {
                // .Result blocks the calling thread until the program-id check finishes. Only a
                // true result continues to the downloads.
                if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                {
                    IsActivityInProgres = true;
                    // The four tables are fetched in this order, with one GET per table. Each
                    // request is awaited before the next begins.
                    GenericItem[] menusTables = new GenericItem[]
                    {
                        new MasterGridCustom(),
                        new MasterButtonCustom(),
                        new MasterMenuCustom(),
                        new ClientOption()
                    };
                    foreach (GenericItem targetTable in menusTables)
                    {
                        var responseData = await HttpService.HTTP_GET_ALL(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                        // A null or empty response leaves that table's local rows as they are and
                        // moves on to the next table.
                        if (responseData != null && responseData.Length > 0)
                        {
                            // The last argument is false here. The product-image refresh in
                            // DownloadUploadProductImages passes true for the ItemImage table.
                            UpdateDataCommon.ModifiedDate_Reset(targetTable.m_sTableName, responseData, "Item Changed", false);
                        }
                    }

                    // The busy flag is cleared only after the user dismisses this success alert.
                    await Shell.Current.DisplayAlert("Success", "App settings restored successfully", "Ok");
                    IsActivityInProgres = false;
                    // The flag is read after every table has been processed. When it is set, a new
                    // AppShell replaces MainPage on the dispatcher, which rebuilds the shell and
                    // its menus.
                    if (Radius360XGlobal.IsMenuItemChanged)
                    {
                        Application.Current.Dispatcher.Dispatch(() =>
                        {
                            Application.Current.MainPage = new AppShell();
                        });
                    }
                }
                else
                {
                    // The program check failed. On the main thread, if master database 2 exists
                    // for this login, both master databases and the login's program and company
                    // rows are deleted, another stored login becomes current, and the app quits.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        UserProgram dbProgramUserLocal = MainLib.ProgramDB
                            .GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                        // Created here the first time any fallback branch runs, then reused by the
                        // later ones.
                        if (nativeService == null)
                        {
                            nativeService = new NativeService();
                        }

                        // When database 2 is absent, nothing is deleted and the app keeps running
                        // without a message.
                        if (nativeService.MasterDatabaseExists(2, dbProgramUserLocal.loginusername))
                        {
                            nativeService.DeleteMasterDatabase(2, dbProgramUserLocal.loginusername);
                            // Database 2 is removed before database 1. Both use the login name
                            // taken from the program row.
                            nativeService.DeleteMasterDatabase(1, dbProgramUserLocal.loginusername);

                            string sUserName = Radius360XGlobal.GetLoginUserName();
                            MainLib.ProgramDB.DeleteItemsOfField("loginusername", dbProgramUserLocal.loginusername);
                            MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername",
                                dbProgramUserLocal.loginusername);
                            var itemsProgram = MainLib.ProgramDB.GetItems();
                            // If another login's program row remains, the first one gets
                            // iscurrentuser = 1 and is saved, making it the current login. If none
                            // remain, nothing is written.
                            if (itemsProgram.Any())
                            {
                                var userProgramData = itemsProgram.FirstOrDefault();
                                userProgramData.iscurrentuser = 1;
                                MainLib.ProgramDB.SaveItem(userProgramData);
                            }

                            await Shell.Current.DisplayAlert("Info",
                                "Since you confirmed installation on another device database on this device is now being deleted",
                                "Ok");
                            // Quit is called only after the alert is dismissed, so the deletion
                            // message is shown before the app closes.
                            Application.Current.Quit();
                        }
                    });
                }
            }
            else
            {
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
        }
        catch (Exception e)
        {
            // The busy flag is cleared here too, so a failed download does not leave the screen
            // blocked.
            AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            IsActivityInProgres = false;
        }
    }
    /// <summary>
    /// Asks for confirmation, sets the busy flag and starts ExportData without awaiting it.
    /// ExportData clears the flag and reports the result in its own finally block.
    /// </summary>
    [RelayCommand]
    private async Task ExportDatabase(object obj)
    {
        // Export checks only connectivity. It does not run the program-id check that the other
        // server commands run first.
        if (Radius360XGlobal.IsConnection())
        {
            if (await Shell.Current.DisplayAlert("", "Are you sure you wish to Export?", "Yes", "No"))
            {
                IsActivityInProgres = true;
                ExportData();   
            }
        }
        else
        {
            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
        }
    }
    /// <summary>
    /// After connectivity and the program-id check, starts ImportData, which downloads the master
    /// database and clears the busy flag in its finally block.
    /// </summary>
    [RelayCommand]
    private void ImportDatabase(object obj)
    {
        try
        {
            if (Radius360XGlobal.IsConnection())
            {
                // The busy flag is set before the blocking check, so it is already on while the
                // check runs.
                IsActivityInProgres = true; 
                if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                {
                    ImportData(); 
                }
                else
                {
                    // Fallback for a failed program check: deletes this login's master databases
                    // and its program and company rows if database 2 exists, then quits after an
                    // alert.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        UserProgram dbProgramUserLocal = MainLib.ProgramDB
                            .GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                        if (nativeService == null)
                        {
                            nativeService = new NativeService();
                        }

                        // Nothing happens on this path if master database 2 is not present for the
                        // login.
                        if (nativeService.MasterDatabaseExists(2, dbProgramUserLocal.loginusername))
                        {
                            nativeService.DeleteMasterDatabase(2, dbProgramUserLocal.loginusername);
                            nativeService.DeleteMasterDatabase(1, dbProgramUserLocal.loginusername);

                            string sUserName = Radius360XGlobal.GetLoginUserName();
                            MainLib.ProgramDB.DeleteItemsOfField("loginusername", dbProgramUserLocal.loginusername);
                            MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername",
                                dbProgramUserLocal.loginusername);
                            // The first remaining program row, if any, is marked as the current
                            // user before quitting.
                            var itemsProgram = MainLib.ProgramDB.GetItems();
                            if (itemsProgram.Any())
                            {
                                var userProgramData = itemsProgram.FirstOrDefault();
                                userProgramData.iscurrentuser = 1;
                                MainLib.ProgramDB.SaveItem(userProgramData);
                            }

                            await Shell.Current.DisplayAlert("Info",
                                "Since you confirmed installation on another device database on this device is now being deleted",
                                "Ok");
                            Application.Current.Quit();
                        }
                    });
                }
            }
            else
            {
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
        }
        catch (Exception e)
        {
            AppErrorLogs(e, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    /// <summary>
    /// For the LOADER app a mapped driver is required first. Otherwise a full sync runs, and the
    /// busy flag stays on until UpdateCallback or the SyncDone message clears it.
    /// </summary>
    [RelayCommand]
    private async void SyncDataToFromCloud(object obj)
    {
        try
        {
            // This test runs before the connectivity check. So a LOADER install with no mapped
            // driver gets this alert even when offline.
            if (App.SelectedApp == AppType.LOADER && string.IsNullOrEmpty(Radius360XGlobal.MapedDriverId))
            {
                await Shell.Current.DisplayAlert("Alert", "Please map driver.", "Ok");
                
            }
            else
            {
                if (Radius360XGlobal.IsConnection())
                {
                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                    {
                        IsActivityInProgres = true;
                        // SyncAll takes UpdateCallback and the "Setup" label. Completion is
                        // signalled only through that callback, because this call is not awaited.
                        UpdateDataCommon.SyncAll(UpdateCallback, "Setup");
                       
                    }
                    else
                    {
                        // Same fallback as the other commands: delete this login's databases and
                        // rows when master database 2 exists, then quit.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            UserProgram dbProgramUserLocal = MainLib.ProgramDB
                                .GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName())
                                .FirstOrDefault();
                            if (nativeService == null)
                            {
                                nativeService = new NativeService();
                            }

                            // Without database 2, the branch ends quietly with no alert.
                            if (nativeService.MasterDatabaseExists(2, dbProgramUserLocal.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, dbProgramUserLocal.loginusername);
                                nativeService.DeleteMasterDatabase(1, dbProgramUserLocal.loginusername);

                                string sUserName = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername",
                                    dbProgramUserLocal.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername",
                                    dbProgramUserLocal.loginusername);
                                // The first remaining program row becomes the current login.
                                var itemsProgram = MainLib.ProgramDB.GetItems();
                                if (itemsProgram.Any())
                                {
                                    var userProgramData = itemsProgram.FirstOrDefault();
                                    userProgramData.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(userProgramData);
                                }

                                await Shell.Current.DisplayAlert("Info",
                                    "Since you confirmed installation on another device database on this device is now being deleted",
                                    "Ok");
                                // Unlike the other fallbacks, this one clears the busy flag before
                                // quitting.
                                IsActivityInProgres = false;
                                Application.Current.Quit();
                            }
                        });
                    }
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions thrown before any awaited call, such as from the program check, are
            // logged here.
            AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }

    /// <summary>
    /// Shared completion handler for SyncAll and the SyncDone message, which ignores msg and data.
    /// It clears the busy flag at once and queues App.ResetTimer(null) on the dispatcher rather
    /// than running it inline.
    /// </summary>
    void UpdateCallback(string msg, object data)
    {
        IsActivityInProgres = false;
        Application.Current.Dispatcher.Dispatch(() =>
        {
            App.ResetTimer(null);
        });
    }
    /// <summary>
    /// Refreshes the ItemImage table from the server and then downloads each image file.
    /// GetProductImagesFromFireBase clears the busy flag when it finishes.
    /// </summary>
    [RelayCommand]
    private async Task DownloadUploadProductImages(object obj)
    {
        if (Radius360XGlobal.IsConnection()){
            if (HttpService.CheckProgramIdFromUserManagment(true).Result)
            {
                var itemImage = new ItemImage();
                var responseImagesData = await HttpService.HTTP_GET_ALL(itemImage.m_sAPITableName,
                    itemImage.m_sRadiusSyncTableName);
                // An empty or null response skips the table refresh, but the file downloads still
                // run against the rows already stored.
                if (responseImagesData != null && responseImagesData.Length > 0)
                {
                    // This call passes true as its last argument, while UpdateAppSetting passes
                    // false for its tables.
                    UpdateDataCommon.ModifiedDate_Reset(itemImage.m_sTableName, responseImagesData, "Item Changed", true);
                }

                // The busy flag is set only after the table refresh. The 50 ms delay yields so the
                // UI can show it before the downloads start.
                IsActivityInProgres = true;
                await Task.Delay(50);
                await GetProductImagesFromFireBase();
            }
            else
            {
                // Failed program check: the login's databases and rows are removed when master
                // database 2 exists, and the app quits.
                MainThread.BeginInvokeOnMainThread(async () =>
                {
                    UserProgram dbProgramUserLocal = MainLib.ProgramDB
                        .GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                    if (nativeService == null)
                    {
                        nativeService = new NativeService();
                    }

                    // If database 2 is missing, no deletion or alert happens.
                    if (nativeService.MasterDatabaseExists(2, dbProgramUserLocal.loginusername))
                    {
                        nativeService.DeleteMasterDatabase(2, dbProgramUserLocal.loginusername);
                        nativeService.DeleteMasterDatabase(1, dbProgramUserLocal.loginusername);

                        string sUserName = Radius360XGlobal.GetLoginUserName();
                        MainLib.ProgramDB.DeleteItemsOfField("loginusername", dbProgramUserLocal.loginusername);
                        MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername",
                            dbProgramUserLocal.loginusername);
                        // Another stored login, if present, is promoted to current.
                        var itemsProgram = MainLib.ProgramDB.GetItems();
                        if (itemsProgram.Any())
                        {
                            var userProgramData = itemsProgram.FirstOrDefault();
                            userProgramData.iscurrentuser = 1;
                            MainLib.ProgramDB.SaveItem(userProgramData);
                        }

                        await Shell.Current.DisplayAlert("Info",
                            "Since you confirmed installation on another device database on this device is now being deleted",
                            "Ok");
                        Application.Current.Quit();
                    }
                });
            }
        }
        else
        {
            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
        }
    }
    /// <summary>
    /// Sends the pending rows of the ItemImage and Item tables to the server in one bulk request
    /// per table, then notifies pending-status subscribers.
    /// </summary>
    [RelayCommand]
    private void UploadProductImages(object obj)
    {
        // ItemImage pending rows are sent before Item pending rows.
        GenericItem[] _productImagesTables = new GenericItem[]
        {
            new ItemImage(),
            new Item(),
        };
        try
        {
            if (Radius360XGlobal.IsConnection())
            {
                IsActivityInProgres = true;
                // The work is queued on the dispatcher and this method returns at once. So the
                // outer finally clears the busy flag right after queueing, and the lambda's own
                // finally clears it again when the upload ends.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    try
                    {
                    // Choosing Cancel returns before any network work. The inner finally still
                    // clears both flags, but the timer reset after it does not run.
                    if (!await Shell.Current.DisplayAlert("Alert",
                        "Note: Upload images is a long process and need following checks-\r\n1. Device may get off if the battery is low.\r\n2. Set device Auto lock to never.\r\n3. Do not lock or turn off your device.",
                        "Ok", "Cancel"))
                    {
                        return;
                    }
                    IsLoadingMoreItems = true;
                    // The timer is reset before the upload and again after it, at the end of the
                    // lambda.
                    App.ResetTimer(null);
                    await Task.Delay(10);
                    // .Result blocks the dispatcher thread while the program check runs.
                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                    {
                        foreach (GenericItem targetTable in _productImagesTables)
                        {
                            // Pending rows come back as a JSON array string. A null or empty
                            // string skips the table.
                            string syncPendingData = UpdateDataCommon.GetSyncPendingDataForTable(targetTable.m_sAPITableName);
                            string id = "";
                            if (!string.IsNullOrEmpty(syncPendingData))
                            {
                                // Only the ID of the last object that has an "ID" property is
                                // kept. For [{"ID":"a"},{"ID":"b"}], id becomes "b", and the whole
                                // array is still sent in one request under that id.
                                IEnumerable<JObject> jobjects = JArray.Parse(syncPendingData).Children<JObject>();
                                foreach (JObject jsonObject in jobjects)
                                {
                                    IEnumerable<JProperty> jProperties = jsonObject.Properties();
                                    foreach (JProperty jproperty in jProperties)
                                    {
                                        string sPropertyName = jproperty.Name;
                                        string sPropertyValue = jproperty.Value.ToString();
                                        if (sPropertyName == "ID")
                                        {
                                            id = sPropertyValue;
                                        }
                                    }
                                }
                                // If no object carries an ID, the table's pending rows are not
                                // sent.
                                if (!string.IsNullOrEmpty(id))
                                {
                                    var responseData = await HttpService.HTTP_BULK_PUT(id,targetTable.m_sAPITableName,syncPendingData);
                                    // A "Bad Request" reply is passed on as the error text with no
                                    // rows.
                                    if (responseData == "Bad Request")
                                    {
                                        UpdateDataCommon.UpdateGenericTables(targetTable.m_sAPITableName,null,responseData);
                                    }
                                    // Any other non-empty reply, except "Duplicate Device", is
                                    // parsed as JSON and applied. A "Duplicate Device" or empty
                                    // reply changes nothing locally.
                                    if (!string.IsNullOrEmpty(responseData) && responseData != "Bad Request" &&
                                        responseData != "Duplicate Device")
                                    {
                                        IEnumerable array = JsonConvert.DeserializeObject(responseData) as IEnumerable;
                                        if (array != null)
                                        {
                                            // UpdateGenericTables receives the parsed server
                                            // reply, not the payload that was sent.
                                            UpdateDataCommon.UpdateGenericTables(targetTable.m_sAPITableName, array,
                                                null); 
                                        }
                                    }
                                }
                            }
                        }
                        // The pending-status message goes out with the "pending" token and without one, so
                        // subscribers on either channel receive it.
                        WeakReferenceMessenger.Default.Send("PENDINGSTATUS", "pending");
                        WeakReferenceMessenger.Default.Send("PENDINGSTATUS");
                        // This alert appears once the loop ends, whatever each table's reply was.
                        await Shell.Current.DisplayAlert("", "Upload completed.", "Ok");
                    }
                    else
                    {
                        // Fallback when the program check fails: wipe this login's databases and
                        // rows if master database 2 exists, then quit.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            UserProgram dbProgramUserLocal = MainLib.ProgramDB
                                .GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName())
                                .FirstOrDefault();
                            if (nativeService == null)
                            {
                                nativeService = new NativeService();
                            }

                            // No deletion happens when database 2 is absent.
                            if (nativeService.MasterDatabaseExists(2, dbProgramUserLocal.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, dbProgramUserLocal.loginusername);
                                nativeService.DeleteMasterDatabase(1, dbProgramUserLocal.loginusername);

                                string sUserName = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername",
                                    dbProgramUserLocal.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername",
                                    dbProgramUserLocal.loginusername);
                                // The first remaining program row is marked as the current login.
                                var itemsProgram = MainLib.ProgramDB.GetItems();
                                if (itemsProgram.Any())
                                {
                                    var userProgramData = itemsProgram.FirstOrDefault();
                                    userProgramData.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(userProgramData);
                                }

                                await Shell.Current.DisplayAlert("Info",
                                    "Since you confirmed installation on another device database on this device is now being deleted",
                                    "Ok");
                                Application.Current.Quit();
                            }
                        });
                    }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the dialog, the program check, JSON parsing or the bulk
                        // request are logged here. The finally still clears both flags.
                        AppErrorLogs(ex, "SetUpViewModel", "UploadProductImages");
                    }
                    finally
                    {
                        IsActivityInProgres = false;
                        IsLoadingMoreItems = false;
                    }
                    // Runs only when the dialog was confirmed, because the cancel path returns
                    // from the lambda earlier.
                    await Task.Delay(10);
                    App.ResetTimer(null);
                });
            }
            else
            {
                Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
            }
        }
        catch (Exception ex)
        {
            // Covers only queueing the dispatcher work. Failures inside the lambda are handled by
            // the lambda's own catch.
            AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
        finally
        {
            IsActivityInProgres = false;
        }
    }

    /// <summary>
    /// After confirmation, deletes both master databases and this login's program and stats rows,
    /// promotes another stored login and quits. No server call is made.
    /// </summary>
    [RelayCommand]
    private void ResetDatabase(object obj)
    {
        IsActivityInProgres = true;
        try
        {
            // The outer try and finally cover only queueing the lambda. So the busy flag is
            // cleared before the confirmation dialog appears.
            Application.Current.Dispatcher.Dispatch(async () =>
            {
                if (await Shell.Current.DisplayAlert("Info",
                        "Please Export database before click on Reset Database. Are you sure you wish to proceed?",
                        "Yes", "No"))
                {
                    // The 2 ms delay yields once between the dialog closing and the deletions.
                    await Task.Delay(2);
                    if (g_nativeService == null)
                    {
                        g_nativeService = new NativeService();
                    }
                    // Database files are found through Get_UserName, while the program and stats
                    // rows below are found through GetLoginUserName.
                    g_nativeService.DeleteMasterDatabase(2, Radius360XGlobal.Get_UserName());
                    g_nativeService.DeleteMasterDatabase(1, Radius360XGlobal.Get_UserName());

                    string sUserName = Radius360XGlobal.GetLoginUserName();
                    MainLib.ProgramDB.DeleteItemsOfField("loginusername", sUserName);
                    // This path removes stats rows, where the program-check fallbacks remove
                    // company detail rows instead.
                    MainLib.r360statsDB.DeleteItemsOfField("loginusername", sUserName);
                    // If another login's program row remains, it is marked current, so the next
                    // start uses that login.
                    var itemsProgram = MainLib.ProgramDB.GetItems();
                    if (itemsProgram.Any())
                    {
                        var userProgramData = itemsProgram.FirstOrDefault();
                        userProgramData.iscurrentuser = 1;
                        MainLib.ProgramDB.SaveItem(userProgramData);
                    }

                    // Quit follows the deletions directly, with no closing alert.
                    Application.Current.Quit();
                }
            });
        }
        catch (Exception)
        {
        }
        finally
        {
            IsActivityInProgres = false;
        }
    }
    /// <summary>
    /// Opens a new frequency popup each time. The returned task is not awaited.
    /// </summary>
    [RelayCommand]
    private void ServerCommunicationFrequency(object obj)
    {
        Shell.Current.ShowPopupAsync(new SyncFrequencyPopup());
    }
    /// <summary>
    /// Navigates with the view type's name as the route, so that name must be registered as a Shell
    /// route.
    /// </summary>
    [RelayCommand]
    private async Task EmailSetup(object obj)
    {
        await Shell.Current.GoToAsync(nameof(EmailSetupView));
    }
    [RelayCommand]
    private async void TableSyncStatus(object obj)
    {
       await Shell.Current.GoToAsync(nameof(TableSyncStatusView));
    }
    [RelayCommand]
    private async Task About(object obj)
    {
         await Shell.Current.GoToAsync(nameof(AboutView));
    }
    /// <summary>
    /// Shows the log-out popup and completes when the popup's task completes.
    /// </summary>
    [RelayCommand]
    private async Task LogOut(object obj)
    {
        await Shell.Current.ShowPopupAsync(new LogOutPopup());
    }
    [RelayCommand]
    private void InvoiceDrawDelaySave(object obj)
    {
    
    }
    [RelayCommand]
    private void NetworkRetryCountSave(object obj)
    {
    }
    [RelayCommand]
    private void NetworkDelaySave(object obj)
    {
    }
    /// <summary>
    /// Writes StepQty to the global cache and to the STEP_QTY client option row, then confirms with
    /// an alert.
    /// </summary>
    [RelayCommand]
    private void StepQtySave(object obj)
    {
        try
        {
            // The global is updated first. The constructor prefers a positive cached value, so the
            // new quantity takes effect there before any option re-read.
            Radius360XGlobal.StepQty = StepQty;
            // Only a STEP_QTY row with IsDeleted "0" is reused. A missing row, or one with an
            // empty ID, is replaced by a new ClientOption.
            ClientOption optionStepQty = MainLib.ClientOptionDB.GetItemsFromIdOfTwoField("OptionEnum", ClientOptionEnum.STEP_QTY.ToString(), "IsDeleted", "0")?.FirstOrDefault();
            if (optionStepQty == null || string.IsNullOrEmpty(optionStepQty.ID))
            {
                optionStepQty = new ClientOption();
                optionStepQty.OptionEnum = ClientOptionEnum.STEP_QTY.ToString();
            }
            // The quantity is stored as text (3 becomes "3"), and SyncPending = 1 flags the row as
            // pending sync.
            optionStepQty.Message = StepQty.ToString();
            optionStepQty.SyncPending = 1;
            MainLib.ClientOptionDB.SaveItem(optionStepQty);
            // The alert task is not awaited, so the command returns while the alert is showing.
            Shell.Current.DisplayAlert("", "Step qty saved.", "Ok");
        }
        catch (Exception e)
        {
            AppErrorLogs(e, "SetUpViewModel", MethodBase.GetCurrentMethod().Name);
        }
    }
    [RelayCommand]
    private void ResetTransmitTime(object obj)
    {
    }
    /// <summary>
    /// Uploads the master database file and then the program database file to Firebase Storage
    /// under the first client's ID and the program ID. The finally block decides success from both
    /// upload results and clears the busy flag.
    /// </summary>
    async void ExportData()
    {
        // master and program hold the strings returned by the two uploads, and masterDb and
        // programDb hold the file names. The finally block compares them to report success.
        string master = "";
        string program = "";
        string masterDb = "";
        string programDb = "";
        try
        {
            if (Radius360XGlobal.IsConnection())
            {
                // One storage client serves both uploads. The 200 ms delay follows its creation.
                var firebasestorageClient =
                    new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET", null);
                await Task.Delay(200);
                //TO FIREBASE
                Logger.LogInfo("", "CopyToClicked");
                Logger.LogInfo(TAG, "C O P Y     D A T A B A S E     T O    FIREBASE");
                string sFtpDatabaseFolderName = "018D78C5-BC42-44A0-929C-BA95A0D3C0D6";
                // Only the first stored client's ID forms the storage path. With no clients,
                // nothing is uploaded and the finally reports failure.
                List<Client> aRadiusClientList = (List<Client>)MainLib.ClientDB.GetItems();
                if ((aRadiusClientList != null) && (aRadiusClientList.Count > 0))
                {
                    DBProgramUse dbpu = new DBProgramUse();
                    // FillInProgramData must succeed for the login so that dbpu.GetId() gives the
                    // program folder. A false result also skips both uploads.
                    if (dbpu.FillInProgramData(Radius360XGlobal.GetLoginUserName()) == true)
                    {
                        string sLocalMasterDatabasesPath = sFtpDatabaseFolderName + "/" +
                                                           aRadiusClientList[0].ID.ToUpper();
                        string sLocalProgramDatabasesPath = sFtpDatabaseFolderName + "/" +
                                                            aRadiusClientList[0].ID.ToUpper() + "/" +
                                                            dbpu.GetId().ToUpper();
                        if (g_nativeService == null)
                        {
                            g_nativeService = new NativeService();
                        }
                        // Kind 2 names the master database file. Kind 3, used below, names the
                        // program database file.
                        string sLocalPathfilename = g_nativeService.GetConnectionFileName(2, -1,
                            Radius360XGlobal.GetLoginUserName());
                        string sJustMasterFileName = Path.GetFileName(sLocalPathfilename);
                        masterDb = sJustMasterFileName;
                        string strUploadRemoteMasterPath = sFtpDatabaseFolderName + "/" +
                                                           aRadiusClientList[0].ID.ToUpper() +
                                                           "/" + dbpu.GetId().ToUpper() + "/" +
                                                           sJustMasterFileName;
                        // Master tables are closed before the file is read, so the bytes are taken
                        // with no open master-table connection.
                        MainLib.CloseMasterDatatables();
                        // The whole file is read into memory and uploaded from a MemoryStream. The
                        // finally disposes that stream whether or not the upload succeeds.
                        byte[] fileBytes = File.ReadAllBytes(sLocalPathfilename);
                        Stream stream = new MemoryStream(fileBytes);
                        try
                        {
                            // Storage path: environment mode / ExportedData / the fixed folder
                            // name / client ID / program ID / file name, with both IDs
                            // upper-cased.
                            master = await firebasestorageClient.Child(Radius360XGlobal.GetEnvironmentMode())
                                .Child("ExportedData")
                                .Child("018D78C5-BC42-44A0-929C-BA95A0D3C0D6").Child(aRadiusClientList[0].ID.ToUpper())
                                .Child(dbpu.GetId().ToUpper())
                                .Child(sJustMasterFileName).PutAsync(stream);
                        }
                        catch (Exception ex)
                        {
                            // A failed upload leaves an empty result, which makes the success test
                            // in the finally fail.
                            master = "";
                        }
                        finally
                        {
                            stream.Dispose();
                        }

                        // sJustMasterFileName is reused for the program file name from here on.
                        string sLocalProgramPathfilename = g_nativeService.GetConnectionFileName(3, -1,
                            Radius360XGlobal.GetLoginUserName());
                        sJustMasterFileName = Path.GetFileName(sLocalProgramPathfilename);
                        programDb = sJustMasterFileName;
                        string strUploadRemoteProgramPath = sFtpDatabaseFolderName + "/" +
                                                            aRadiusClientList[0].ID.ToUpper() + "/" +
                                                            dbpu.GetId().ToUpper() + "/" +
                                                            sJustMasterFileName;
                        // Program tables are closed before their file is read, the same way the
                        // master tables were.
                        MainLib.CloseProgramDatatables();
                        byte[] fileBytesProgram = File.ReadAllBytes(sLocalProgramPathfilename);
                        stream = new MemoryStream(fileBytesProgram);
                        try
                        {
                            program = await firebasestorageClient.Child(Radius360XGlobal.GetEnvironmentMode())
                                .Child("ExportedData")
                                .Child("018D78C5-BC42-44A0-929C-BA95A0D3C0D6").Child(aRadiusClientList[0].ID.ToUpper())
                                .Child(dbpu.GetId().ToUpper())
                                .Child(sJustMasterFileName).PutAsync(stream);
                            
                        }
                        catch (Exception ex)
                        {
                            // A failed program upload fails the whole export, even if the master
                            // upload worked.
                            program = "";
                        }
                        finally
                        {
                            stream.Dispose();
                        }
                    }
                    
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("Info", "No network available.", "Ok");
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
        finally
        {
            await Task.Delay(200);
            IsActivityInProgres = false;
            // Success needs both returned strings to be non-empty and to contain their file names.
            // For example, a master result without "m.db3" in it gives the error alert.
            if(!string.IsNullOrEmpty(master) && master.Contains(masterDb) && !string.IsNullOrEmpty(program) && program.Contains(programDb))
            {
                await Shell.Current.DisplayAlert("Success", "Database export completed.", "Ok");
            }
            else
            {
                await Shell.Current.DisplayAlert("Error", "Export failed, your internet is not stable or very slow. Please try again. Or please try to move to a better Internet location and try again.", "Ok");
            }
        }
    }

    /// <summary>
    /// Downloads the exported master database to a staging file and hands it to
    /// ProcessFullDatabaseSqliteFile. It reports through a dispatched alert and clears the busy
    /// flag in its finally block.
    /// </summary>
    async void ImportData()
    {
        try
        {
            var firebasestorageClient =
                new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET", null);
            await Task.Delay(200);
            Logger.LogInfo(TAG, "ImportButton_Clicked");
            Logger.LogInfo(TAG, "I M P O R T    F R O M     F T P");
            string sRemotePath;
            bool bSuccessfulDownload = false;
            // sRemotePath is built up alongside the Child chain, which is what the download
            // actually uses.
            sRemotePath = "018D78C5-BC42-44A0-929C-BA95A0D3C0D6";
            sRemotePath += "/";
            if (g_nativeService == null)
            {
                g_nativeService = new NativeService();
            }
            string sLocalPath = g_nativeService.GetPath();
            // Only the master database (kind 2) is fetched. The program database that export
            // uploads is not downloaded here.
            string sLocalPathfilename = g_nativeService.GetConnectionFileName(2, -1,
                Radius360XGlobal
                    .GetLoginUserName());
            string sJustSqliteFileName = Path.GetFileName(sLocalPathfilename);
            string sOutPath = string.Empty;
            List<Client> aRadiusClientList = (List<Client>)MainLib.ClientDB.GetItems();
            // With no stored client, or a failed FillInProgramData, nothing is downloaded and the
            // failure alert is shown.
            if (aRadiusClientList != null && aRadiusClientList.Count > 0)
            {
                DBProgramUse dbpu = new DBProgramUse();
                sRemotePath += aRadiusClientList[0].ID.ToUpper();
                sRemotePath += "/";

                if (dbpu.FillInProgramData(Radius360XGlobal.GetLoginUserName()))
                {
                    sRemotePath += dbpu.GetId().ToUpper();
                    sRemotePath += "/";
                    sRemotePath += sJustSqliteFileName;
                    // The download goes into SqliteInit under the local path with a
                    // DOWNLOADFROMFTP prefix. For example, m.db3 lands at
                    // <path>/SqliteInit/DOWNLOADFROMFTPm.db3.
                    string RemoteFileName = Path.Combine(sLocalPath, "SqliteInit");
                    string sShortFile = "DOWNLOADFROMFTP";
                    sShortFile += sJustSqliteFileName;
                    sOutPath = Path.Combine(RemoteFileName, sShortFile);
                    try
                    {
                        // A download URL is requested first, then the bytes are fetched with
                        // WebClient.DownloadData, which blocks until complete, and written to the
                        // staging file.
                        var url = await firebasestorageClient.Child(Radius360XGlobal.GetEnvironmentMode())
                            .Child("ExportedData")
                            .Child("018D78C5-BC42-44A0-929C-BA95A0D3C0D6").Child(aRadiusClientList[0].ID.ToUpper())
                            .Child(dbpu.GetId().ToUpper())
                            .Child(sJustSqliteFileName).GetDownloadUrlAsync();
                        WebClient wbc = new WebClient();
                        byte[] FileBytes = wbc.DownloadData(url);
                        File.WriteAllBytes(sOutPath, FileBytes);
                        bSuccessfulDownload = true;
                    }
                    catch (Exception ex)
                    {
                        // A missing file in storage, a network error or a write failure ends here
                        // and leads to the failure alert.
                        bSuccessfulDownload = false;
                        AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                    }
                }
            }

            bool bSuccessfulCommand = false;

            // The success message needs the download and the copy over the master database;
            // ProcessFullDatabaseSqliteFile logs its own errors and reports whether the copy was made.
            if (bSuccessfulDownload == true && sOutPath != null && sOutPath.Length > 0 && ProcessFullDatabaseSqliteFile(sLocalPath, sJustSqliteFileName, sOutPath))
            {
                bSuccessfulCommand = true;
                // Both outcome alerts are queued on the dispatcher after a 200 ms delay. Exactly
                // one of them is shown.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await Task.Delay(200);
                    await Shell.Current.DisplayAlert("", "Data Import completed.", "Ok");
                });
            }
            if (!bSuccessfulCommand)
            {
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                    await Task.Delay(200);
                    await Shell.Current.DisplayAlert("", "Failed to import database, please export the database before import.", "Ok");
                });
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
        finally
        {
            // The busy flag is cleared before the queued alert appears.
            IsActivityInProgres = false;
        }
    }
    /// <summary>
    /// Opens the downloaded file with sqlite-net, closes it, copies it over the master database,
    /// then aligns the cached login GUID with the user data just restored. Returns whether the
    /// master database was replaced.
    /// </summary>
    public bool ProcessFullDatabaseSqliteFile(string sDirPath, string sDatabaseFilename, string sOutPath)
    {
        // bSaved stays false unless SaveAsMasterDatabase returns true.
        bool bSaved = false;
        try
        {
            // sqlite-net opens the staging file here. An exception while opening skips the copy
            // and is logged by the catches below.
            using (SQLiteConnection db = new SQLiteConnection(sOutPath))
            {
                if(db != null)
                {
                    UpdateDataCommon.mg_hpGlobalProgress.sMessage = "Saving All Tables";
                    db.Close();
                    // The copy runs after Close, so the staging file has no connection open from
                    // this method while it is copied.
                    bSaved = SaveAsMasterDatabase(sDirPath, sDatabaseFilename, sOutPath);
                    Logger.LogInfo(TAG, "ProcessFullDatabaseSqliteFile Master database was saved.");
                    db.Close();
                    db.Dispose();
                }
                // The GUID reconciliation runs whether or not the copy succeeded.
                string? sUITempUserGUID = Radius360XGlobal.GetLoginUserGUID();
                if (sUITempUserGUID == null)
                {
                    // Null is turned into an empty string, so only the length decides which branch
                    // runs.
                    sUITempUserGUID = "";
                }

                if (sUITempUserGUID != null)
                {
                    if (sUITempUserGUID.Length == 0)
                    {
                        // GetUserByName returns a blank user with ID "" when no name matches, so
                        // that empty ID is what gets stored as the GUID in that case.
                        User? uitem = GetUserByName(Radius360XGlobal.GetLoginUserName());
                        if (uitem != null)
                        {
                            DBR360Stats dBR360Stats = new DBR360Stats();
                            sUITempUserGUID = uitem.ID;
                            Radius360XGlobal.SetLoginUserGUID(sUITempUserGUID);
                            // The new GUID is recorded through Set1UserNow for the same login
                            // name, with an empty third argument.
                            dBR360Stats.Set1UserNow(Radius360XGlobal.GetLoginUserName(), sUITempUserGUID, "");
                            Logger.LogInfo(TAG,
                                "ProcessFullDatabaseSqliteFile sUITempUserGUID had length 0 setting to: {0}",
                                sUITempUserGUID);
                        }
                        else
                        {
                            Logger.LogInfo(TAG, "ProcessFullDatabaseSqliteFile uitem was null");
                        }
                    }
                    else
                    {
                        User? uitem = GetUserByName(Radius360XGlobal.GetLoginUserName());
                        if (uitem != null)
                        {
                            // A cached GUID that differs from the restored user's ID is replaced.
                            // For example, a cached "A1" against an ID of "B2" sets "B2" and
                            // records it through Set1UserNow.
                            if (!sUITempUserGUID.Equals(uitem.ID))
                            {
                                sUITempUserGUID = uitem.ID;
                                DBR360Stats dBR360Stats = new DBR360Stats();
                                Radius360XGlobal.SetLoginUserGUID(sUITempUserGUID);
                                dBR360Stats.Set1UserNow(Radius360XGlobal.GetLoginUserName(), sUITempUserGUID, "");
                                Logger.LogInfo(TAG,
                                    "ProcessFullDatabaseSqliteFile sUITempUserGUID did not match setting to: {0}",
                                    sUITempUserGUID);
                            }
                            else
                            {
                                Logger.LogInfo(TAG,
                                    "ProcessFullDatabaseSqliteFile sUITempUserGUID did match uitem.id",
                                    sUITempUserGUID);
                            }
                        }
                        else
                        {
                            Logger.LogInfo(TAG,
                                "ProcessFullDatabaseSqliteFile uitem was null, sUITempUserGUID was {0}",
                                sUITempUserGUID);
                        }
                    }
                }
            }
        }
        catch (SQLiteException ex)
        {
            // SQLite errors and other errors are logged the same way, and bSaved keeps whatever
            // value it had reached.
            AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            Logger.LogError(TAG, "ProcessAccountInventorySqliteFile Error: {0}", ex.Message);
        }
        catch (Exception e)
        {
            AppErrorLogs(e,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            Logger.LogError(TAG, "ProcessAccountInventorySqliteFile Error: {0}", e.Message);
        }
        return bSaved;
    }
    
    /// <summary>
    /// Replaces the master database file with the file at sOutPath, returning true, or false if any
    /// step throws. It then writes the session's passwords into the logged-in user's row and
    /// refreshes the login name and role flags.
    /// </summary>
    public bool SaveAsMasterDatabase(string sDirPath, string sDatabaseFilename, string sOutPath)
    {
        try
        {
            // A missing directory is only logged. The steps below still run.
            if (!Directory.Exists(sDirPath))
            {
                Logger.LogError(TAG, "SaveAsMasterDatabase: Directory {0} did not exist.",
                    sDirPath);
            }
            string checkPath = Path.Combine(sDirPath, sDatabaseFilename);
            Logger.LogInfo(TAG, "SaveAsMasterDatabase: check path: {0}", checkPath);
            Logger.LogInfo(TAG, "SaveAsMasterDatabase: Closing master databases");
            // Master tables are closed before the old file is deleted and overwritten.
            MainLib.CloseMasterDatatables();
            if (File.Exists(checkPath))
            {
                Logger.LogInfo(TAG, "SaveAsMasterDatabase File: {0} Exists, D E L E T I N G", checkPath);
                File.Delete(checkPath);
            }

            // On iOS, the target is a Library folder beside the GetPath() folder. Elsewhere it is
            // sDirPath/sDatabaseFilename, which was already deleted above.
            string iOsPath = Path.Combine(g_nativeService.GetPath(), "..", "Library");
            var connectionStringPath = Path.Combine(sDirPath, sDatabaseFilename);

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                connectionStringPath = Path.Combine(iOsPath, sDatabaseFilename);
            }

            if (File.Exists(connectionStringPath))
            {
                Logger.LogInfo(TAG, "SaveAsMasterDatabase File: {0} Exists, D E L E T I N G",
                    connectionStringPath);
                File.Delete(connectionStringPath);
            }

            Logger.LogInfo(TAG, "SaveAsMasterDatabase File: {0} copying to {1} (overwrite)", sOutPath,
                connectionStringPath);
            // The copy overwrites, so the delete above matters only when an existing file has to
            // go first.
            File.Copy(sOutPath, connectionStringPath, true);
            // The user is looked up after the copy. The session's password and aux password
            // overwrite the values in that row before it is saved.
            User? uitem = GetUserByName(Radius360XGlobal.GetLoginUserName());
            // The blank user that GetUserByName returns for an unknown name has an empty ID, so
            // this block is skipped.
            if (uitem != null && !string.IsNullOrEmpty(uitem.ID))
            {
                uitem.AuxPassword = Radius360XGlobal.GetLoginUserAuxPassword();
                uitem.Password = Radius360XGlobal.GetLoginUserPassword();
                MainLib.UsersDB.SaveItem(uitem);
                SetLoginAppAndUserName(uitem);
            }
            return true;
        }
        catch (Exception e)
        {
            AppErrorLogs(e,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            return false;
        }
    }

    public void ClosePopupOnResize()
    {
        syncFrequencyPopup?.CloseOnResize();
    }
    /// <summary>
    /// Returns the first user whose name matches sUserName, or a blank User whose fields are empty
    /// strings. It never returns null.
    /// </summary>
    public User GetUserByName(string sUserName)
    {
        User userItem = new User();
        List<User> aUserList = null;
        try
        {
            // The blank fallback user has empty strings in these fields, so callers can test ID
            // for emptiness.
            userItem.UserName = "";
            userItem.FirstName = "";
            userItem.LastName = "";
            userItem.ID = "";
            userItem.Password = "";
            userItem.PhoneNumber = "";
            userItem.RoleName = "";
            if (aUserList == null)
            {
                aUserList = (List<User>)MainLib.UsersDB.GetItems();
            }

            // An empty first read is retried once before the search.
            if (aUserList.Count == 0)
            {
                aUserList = (List<User>)MainLib.UsersDB.GetItems();
            }
            if (aUserList != null)
            {
                int ucount = aUserList.Count;
                int i;
                for (i = 0; i < ucount; i++)
                {
                    // string.CompareTo is a culture-sensitive comparison, and 0 means equal. A row
                    // with a null UserName throws, the exception is caught, and the blank user is
                    // returned.
                    if (aUserList[i].UserName.CompareTo(sUserName) == 0)
                    {
                        return aUserList[i];
                    }
                }
            }
        }
        catch (Exception e)
        {
            AppErrorLogs(e,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
        return userItem;
    }
    /// <summary>
    /// Copies the user's name into both login-name globals and sets the SFA and RM flags from the
    /// role rows that match this user.
    /// </summary>
    private void SetLoginAppAndUserName(User aUser)
    {
        try
        {
            if (aUser != null)
            {
                Radius360XGlobal.SetLoginUserName(aUser.UserName);
                Radius360XGlobal.Set_UserName(aUser.UserName);
                List<UserRole> aRolelList = (List<UserRole>)MainLib.User_RolesDB.GetItems();
                // Both flags are cleared first, so roles from a previous login do not carry over.
                LoginViewModel.g_IsSFA = false;
                LoginViewModel.g_IsRM = false;
                foreach (UserRole authroleItem in aRolelList)
                {
                    // A role counts only when its TMID and ClientId match the user's TMID and
                    // UMClientID. Matching rows with Application "SFA" and "RM" set both flags,
                    // and a matching row with any other value sets neither.
                    if ((aUser.TMID == authroleItem.TMID) && (aUser.UMClientID == authroleItem.ClientId))
                    {
                        if (authroleItem.Application.Equals("SFA"))
                        {
                            LoginViewModel.g_IsSFA = true;
                        }

                        if (authroleItem.Application.Equals("RM"))
                        {
                            LoginViewModel.g_IsRM = true;
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            AppErrorLogs(e,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
    }
    /// <summary>
    /// Downloads the file of every ItemImage row whose item exists from Firebase Storage into an
    /// Images folder under the local path. Any failure suppresses the success alert, and the
    /// finally clears both flags.
    /// </summary>
    private async Task GetProductImagesFromFireBase()
    {
        try
        {
            string sDirPath = g_nativeService.GetPath();
            string sInitPath = Path.Combine(sDirPath, "Images");
            List<ItemImage> productImages = (List<ItemImage>)MainLib.ItemImagesDB.GetItems();
            // Nothing is downloaded for an empty image table or for the login named "Demo". The
            // finally still clears both flags.
            if (productImages != null && productImages.Count > 0 &&
                !Radius360XGlobal.GetLoginUserName().Equals("Demo"))
            {
                if (Radius360XGlobal.IsConnection())
                {
                    bool isSuccess = true;
                    // The loading flag turns on only when there is something to fetch and a
                    // connection is present.
                    IsLoadingMoreItems = true;
                    await Task.Delay(10);
                    if (HttpService.CheckProgramIdFromUserManagment(true).Result)
                    {
                        foreach (ItemImage pi in productImages)
                        {
                            // Images whose item is missing, or whose item has an empty Name, are
                            // skipped without affecting isSuccess.
                            Item item = MainDefinitions.ItemDB.GetItemsFromIdOfField("ID", pi.ItemId)
                                ?.FirstOrDefault();
                            if (item != null && !string.IsNullOrEmpty(item.Name))
                            {
                                try
                                {
                                    // A new storage client is built for each image.
                                    var firebasestorageClient =
                                        new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET", null);
                                    // Storage path: environment mode / RAS / the fixed folder name
                                    // / the logged-in client ID upper-cased / ItemImages / the
                                    // image's FileName.
                                    var url = await firebasestorageClient.Child(Radius360XGlobal.GetEnvironmentMode())
                                        .Child("RAS")
                                        .Child("437DCA74-C677-486B-8D70-98226BB21003")
                                        .Child(MainLib.GetLoggedInClientId().ToUpper())
                                        .Child("ItemImages")
                                        .Child(pi.FileName).GetDownloadUrlAsync();
                                    // The images root gets a trailing separator, so a sibling
                                    // folder such as Images2 cannot pass the prefix test below.
                                    string sImagesRoot = Path.GetFullPath(sInitPath);
                                    if (!Path.EndsInDirectorySeparator(sImagesRoot))
                                    {
                                        sImagesRoot += Path.DirectorySeparatorChar;
                                    }
                                    string sFileName = Path.GetFullPath(Path.Combine(sImagesRoot, pi.FileName));
                                    // The resolved file must lie strictly under the root.
                                    // "../x.png" resolves outside it and an empty name resolves to
                                    // the root itself; both throw, which marks the run as failed
                                    // and moves on to the next image.
                                    if (!sFileName.StartsWith(sImagesRoot, StringComparison.Ordinal) ||
                                        sFileName.Length == sImagesRoot.Length)
                                    {
                                        throw new InvalidOperationException("Image file name is outside the images folder: " + pi.FileName);
                                    }
                                    WebClient wbc = new WebClient();
                                    byte[] FileBytes = wbc.DownloadData(url);
                                    // The Images folder is created on first need, just before the
                                    // first write.
                                    if (!Directory.Exists(sInitPath))
                                    {
                                        Directory.CreateDirectory(sInitPath);
                                    }
                                    // An existing file with the same name is overwritten.
                                    File.WriteAllBytes(sFileName,
                                        FileBytes);
                                }
                                catch (Exception ex)
                                {
                                    isSuccess = false;
                                    AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
                                }
                            }
                        }

                        // A single failed image suppresses the success alert, while the other
                        // images are still saved.
                        if (isSuccess)
                        {
                            await Shell.Current.DisplayAlert("Success", "Image restored successfully.", "Ok");
                        }
                        IsActivityInProgres = false;
                    }
                    else
                    {
                        // Fallback for a failed program check: the same deletion of this login's
                        // databases and rows when master database 2 exists, followed by quit.
                        MainThread.BeginInvokeOnMainThread(async () =>
                        {
                            UserProgram dbProgramUserLocal = MainLib.ProgramDB
                                .GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName())
                                .FirstOrDefault();
                            if (nativeService == null)
                            {
                                nativeService = new NativeService();
                            }

                            // Nothing is removed if database 2 does not exist for the login.
                            if (nativeService.MasterDatabaseExists(2, dbProgramUserLocal.loginusername))
                            {
                                nativeService.DeleteMasterDatabase(2, dbProgramUserLocal.loginusername);
                                nativeService.DeleteMasterDatabase(1, dbProgramUserLocal.loginusername);

                                string sUserName = Radius360XGlobal.GetLoginUserName();
                                MainLib.ProgramDB.DeleteItemsOfField("loginusername",
                                    dbProgramUserLocal.loginusername);
                                MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername",
                                    dbProgramUserLocal.loginusername);
                                // Another stored login, if any, is made current before the app
                                // quits.
                                var itemsProgram = MainLib.ProgramDB.GetItems();
                                if (itemsProgram.Any())
                                {
                                    var userProgramData = itemsProgram.FirstOrDefault();
                                    userProgramData.iscurrentuser = 1;
                                    MainLib.ProgramDB.SaveItem(userProgramData);
                                }

                                await Shell.Current.DisplayAlert("Info",
                                    "Since you confirmed installation on another device database on this device is now being deleted",
                                    "Ok");
                                Application.Current.Quit();
                            }
                        });
                    }    
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
        }
        catch (Exception ex)
        {
            AppErrorLogs(ex,MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
        }
        finally
        {
            // Both flags are cleared here on every path, including the early skip for an empty
            // table or the "Demo" login.
            IsActivityInProgres = false;
            IsLoadingMoreItems = false;
        }
    }
}
