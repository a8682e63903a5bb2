/*
 * Abstract base view model that gives each screen a logged-in sales rep, a network banner, error
 * logging to a local table and a count of records still waiting to sync. The constructor loads the
 * sales rep and subscribes to network status messages, so each instance keeps its banner current
 * and may show one offline alert. SetPending adds up pending rows across local tables on the UI
 * dispatcher and turns the total into a display string, a red or green colour and a global count.
 * AppErrorLogs and SetDynamicProperty catch their own failures, so callers never see an exception
 * from them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;
using BelraTro.Models;
using System.Diagnostics;
using System.Reflection;

namespace BelraTro
{
    [INotifyPropertyChanged]
    public abstract partial class BBaseViewModel
    {
        /// <summary>
        /// Paging counters that are public for subclasses; this class only sets their starting
        /// values and never reads them.
        /// </summary>
        public int currentCount = 0, loadedItemCount = 0,
                    itemCount = 0;
        /// <summary>
        /// Default page size of 15.
        /// </summary>
        public int batchCount = 15;
        public bool itemLoadMoreItem;
        /// <summary>
        /// Static, so one flag is shared by every view model instance; while any offline alert is
        /// open, other instances skip theirs.
        /// </summary>
        static bool isOfflineDisplayPopup;

        /// <summary>
        /// Query helper created in the constructor and reused by SetPending to count pending rows.
        /// </summary>
        public Radius360Query objRadius360XQuery;

        /// <summary>
        /// The toolkit generates a public SalesRep property from this field that raises
        /// PropertyChanged; the constructor fills it, and AppErrorLogs reads its ID.
        /// </summary>
        [ObservableProperty]
        internal SalesRep salesRep;


        [ObservableProperty]
        string searchBarText;

        [ObservableProperty]
        string title;

        /// <summary>
        /// Changing the generated IsActivityInProgres property also runs
        /// OnIsActivityInProgresChanged below, which copies the value into the global loading flag.
        /// </summary>
        [ObservableProperty]
        bool isActivityInProgres;

        [ObservableProperty]
        bool isMultipleWareHouse;

        [ObservableProperty]
        bool isMultipleWareHouseMorePopup;


        [ObservableProperty]
        bool isVisibleBackdrop;

        [ObservableProperty]
        bool isVisibleMoreBtn;

        [ObservableProperty]
        bool isVisibleLandscape;

        /// <summary>
        /// True only when the device is offline and the user is not a demo user; demo users never
        /// see the banner.
        /// </summary>
        [ObservableProperty]
        bool networkBarVisibility;



        /// <summary>
        /// Total of pending rows as text, set by SetPending.
        /// </summary>
        [ObservableProperty]
        string syncCount;



        /// <summary>
        /// Red when SetPending finds at least one pending row, green when it finds none.
        /// </summary>
        [ObservableProperty]
        Microsoft.Maui.Graphics.Color syncStatusColorCode;


        /// <summary>
        /// Grid settings loaded by SetDynamicProperty for a named view and grid.
        /// </summary>
        [ObservableProperty]
        List<MasterGridCustom> gridPropertyList;



        [ObservableProperty]
        bool isVisibleNoData;



        /// <summary>
        /// The base view model constructor
        /// </summary>
        public BBaseViewModel()
        {
            // The query helper must exist before GetSalesRep is called on it, and before any later
            // SetPending call.
            objRadius360XQuery = new Radius360Query();
            SalesRep = objRadius360XQuery.GetSalesRep();
            // Sets the starting banner state from a direct check, because the messenger handler
            // below runs only when a status message arrives.
            if (Radius360XGlobal.IsConnection())
            {
                NetworkBarVisibility = false;
            }
            else
            {
                NetworkBarVisibility = !Radius360XGlobal.IsDemoUser;
            }

            // Register throws if this recipient already has a handler for this message type, so
            // removing any earlier handler first keeps the call from failing.
            WeakReferenceMessenger.Default.Unregister<NetworkStatusMessage>(this);
            WeakReferenceMessenger.Default.Register<NetworkStatusMessage>(this, async (m, e) =>
            {

                // Example: a regular user with IsConnected false gets true; a demo user gets false
                // whatever the connection.
                NetworkBarVisibility = !Radius360XGlobal.IsDemoUser && !(e.IsConnected);
                if (NetworkBarVisibility)
                {
                    // Clears any running activity indicator when the connection drops, which also
                    // sets the global loading flag to false.
                    IsActivityInProgres = false;
                    // The static flag is set before the await and cleared after it. A second
                    // offline message that arrives while the alert is open, from this or any other
                    // instance, shows nothing.
                    if (!isOfflineDisplayPopup)
                    {
                        isOfflineDisplayPopup = true;
                        // Waits until the user closes the alert, so the flag stays set for the
                        // whole time it is on screen.
                        await Application.Current.MainPage.DisplayAlert("Attention!", "Application can be used in offline mode and once internet is reconnected you have to click on update button for latest updated", "Ok");
                        isOfflineDisplayPopup = false;

                    }
                }

            });
        }


        /// <summary>
        /// Replaces GridPropertyList with the settings for viewName and gridName; gridDetails is
        /// not used.
        /// </summary>
        public void SetDynamicProperty(string viewName, string gridName, string gridDetails = "")
        {
            try
            {
                // An empty list is set first, so if the lookup below throws, GridPropertyList is
                // left empty rather than keeping an earlier screen's values.
                GridPropertyList = new List<MasterGridCustom>();

                GridPropertyList = Radius360XGlobal.GetGridPropertyList(viewName, gridName);
            }
            catch (Exception ex)
            {
                // Errors are logged through this class's own logger instead of being thrown to the
                // caller.
                this.AppErrorLogs(ex, "OGViewModel", MethodBase.GetCurrentMethod().Name, "");
            }

        }


        /// <summary>
        /// Writes the exception as a row in the local error log table, and only when that table
        /// exists; otherwise the error is dropped.
        /// </summary>
        public void AppErrorLogs(Exception ex, string viewName, string methodName, string loginUserId = "")
        {
            try
            {
                if (MainDefinitions.AppErrorLogDB.CheckThisTableExists())
                {
                    // Skipping one frame makes frame 0 the method that called AppErrorLogs.
                    StackFrame frame = new StackTrace(1, true).GetFrame(0);
                    var line = frame.GetFileLineNumber();

                    AppErrorLog appError = new AppErrorLog
                    {
                        StackTrack = ex.StackTrace
                    };

                    appError.ExceptionMessage = ex.Message;
                    appError.ViewName = viewName;
                    appError.MethodName = methodName;
                    // New log rows start with SyncPending set to 1.
                    appError.SyncPending = 1;
                    // The user ID comes from the global login GUID; the loginUserId parameter is
                    // not read.
                    appError.UserId = Radius360XGlobal.GetLoginUserGUID();
                    // A null sales rep leaves SalesRepId null instead of throwing.
                    appError.SalesRepId = SalesRep?.ID;
                    appError.TimeCreated = Radius360XGlobal.FormulateDate();
                    appError.TimeModified = Radius360XGlobal.FormulateDate();
                    // Called after both timestamps are set, so that the conversion works on the
                    // final values.
                    appError.ConvertDates();
                    MainDefinitions.AppErrorLogDB.SaveItem(appError);
                }
            }
            catch (Exception ex1)
            {
                // Any failure while logging goes only to the debug output, so a failing log never
                // raises a new exception inside the caller's catch block.
                Debug.WriteLine(ex1);
            }

        }



        /// <summary>
        /// The counting is queued on the UI dispatcher. Awaiting this method waits only until the
        /// work is queued, and SyncCount is set later. The outer try below covers only the Dispatch
        /// call, and the queued lambda catches its own errors.
        /// </summary>
        public async Task SetPending()
        {
            // Captured by the dispatched lambda, which adds to it; reading it here after Dispatch
            // returns would give 0 because the counting has not run yet.
            int pendingRecord = 0;
            try
            {
                // Dispatch queues an async lambda and returns at once. Exceptions thrown after the
                // lambda's first await do not reach the outer catch, which is why the lambda has
                // its own try.
                Application.Current.Dispatcher.Dispatch(async () =>
                {
                  try
                  {
                    await Task.Delay(10);

                    // Each table is counted only if it exists, and only a positive count is added,
                    // so a missing table or a zero or negative count adds nothing.
                    if (MainLib.SalesOrderDB.CheckThisTableExists())
                    {
                        int value1 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.SalesOrderDB.m_sTableName);
                        if (value1 > 0)
                        {
                            pendingRecord += value1;
                        }
                    }

                    if (MainLib.SalesOrderLineItemDB.CheckThisTableExists())
                    {
                        int value2 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.SalesOrderLineItemDB.m_sTableName);
                        if (value2 > 0)
                        {
                            pendingRecord += value2;
                        }
                    }


                    if (MainDefinitions.InvoiceDB.CheckThisTableExists())
                    {
                        int value3 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.InvoiceDB.m_sTableName);
                        if (value3 > 0)
                        {
                            pendingRecord += value3;
                        }
                    }


                    if (MainDefinitions.InvoiceLineItemDB.CheckThisTableExists())
                    {
                        int value4 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.InvoiceLineItemDB.m_sTableName);
                        if (value4 > 0)
                        {
                            pendingRecord += value4;
                        }
                    }

                    if (MainLib.ReceivePaymentDB.CheckThisTableExists())
                    {
                        int value5 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.ReceivePaymentDB.m_sTableName);
                        if (value5 > 0)
                        {
                            pendingRecord += value5;
                        }
                    }

                    if (MainLib.ReceivePaymentApplyTODB.CheckThisTableExists())
                    {
                        int value6 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.ReceivePaymentApplyTODB.m_sTableName);
                        if (value6 > 0)
                        {
                            pendingRecord += value6;
                        }
                    }

                    if (MainLib.StopDB.CheckThisTableExists())
                    {
                        int value7 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.StopDB.m_sTableName);
                        if (value7 > 0)
                        {
                            pendingRecord += value7;
                        }
                    }


                    if (MainLib.CreditMemoDB.CheckThisTableExists())
                    {
                        int value8 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CreditMemoDB.m_sTableName);
                        if (value8 > 0)
                        {
                            pendingRecord += value8;
                        }
                    }

                    if (MainLib.CreditMemoLineItemDB.CheckThisTableExists())
                    {
                        int value9 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CreditMemoLineItemDB.m_sTableName);
                        if (value9 > 0)
                        {
                            pendingRecord += value9;
                        }
                    }

                    // This is the tenth and last table counted for every app type; the two blocks
                    // below add tables only for SFA or LOADER.
                    if (MainDefinitions.UserDB.CheckThisTableExists())
                    {
                        int value16 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.UserDB.m_sTableName);
                        if (value16 > 0)
                        {
                            pendingRecord += value16;
                        }
                    }


                    // The SFA branch adds twelve more tables, for catalog, item, customer and
                    // sales rep data. Any app type other than SFA or LOADER counts only the ten
                    // common tables.
                    if (App.SelectedApp == AppType.SFA)
                    {
                        if (MainLib.CatalogDB.CheckThisTableExists())
                        {
                            int value10 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CatalogDB.m_sTableName);
                            if (value10 > 0)
                            {
                                pendingRecord += value10;
                            }
                        }

                        if (MainLib.ProductCatalogDB.CheckThisTableExists())
                        {
                            int value22 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.ProductCatalogDB.m_sTableName);
                            if (value22 > 0)
                            {
                                pendingRecord += value22;
                            }
                        }

                        if (MainLib.CatalogFieldDB.CheckThisTableExists())
                        {
                            int value11 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CatalogFieldDB.m_sTableName);
                            if (value11 > 0)
                            {
                                pendingRecord += value11;
                            }
                        }

                        if (MainLib.CatalogPriceDB.CheckThisTableExists())
                        {
                            int value12 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CatalogPriceDB.m_sTableName);
                            if (value12 > 0)
                            {
                                pendingRecord += value12;
                            }
                        }
                        if (MainLib.CatalogPackageDB.CheckThisTableExists())
                        {
                            int value23 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CatalogPackageDB.m_sTableName);
                            if (value23 > 0)
                            {
                                pendingRecord += value23;
                            }
                        }

                        if (MainLib.OrderGuideItemDB.CheckThisTableExists())
                        {
                            int value13 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.OrderGuideItemDB.m_sTableName);
                            if (value13 > 0)
                            {
                                pendingRecord += value13;
                            }
                        }
                        if (MainDefinitions.ItemDB.CheckThisTableExists())
                        {
                            int value14 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.ItemDB.m_sTableName);
                            if (value14 > 0)
                            {
                                pendingRecord += value14;
                            }
                        }

                        if (MainDefinitions.ItemImageDB.CheckThisTableExists())
                        {
                            int value15 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.ItemImageDB.m_sTableName);
                            if (value15 > 0)
                            {
                                pendingRecord += value15;
                            }
                        }

                        if (MainLib.CustomerPriceListDB.CheckThisTableExists())
                        {
                            int value17 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.CustomerPriceListDB.m_sTableName);
                            if (value17 > 0)
                            {
                                pendingRecord += value17;
                            }
                        }



                        if (MainDefinitions.CustomerDB.CheckThisTableExists())
                        {
                            int value18 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.CustomerDB.m_sTableName);
                            if (value18 > 0)
                            {
                                pendingRecord += value18;
                            }
                        }

                        if (MainDefinitions.CustomerShippingAddressDB.CheckThisTableExists())
                        {
                            int value19 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.CustomerShippingAddressDB.m_sTableName);
                            if (value19 > 0)
                            {
                                pendingRecord += value19;
                            }
                        }

                        if (MainLib.SalesRepDB.CheckThisTableExists())
                        {
                            int value21 = this.objRadius360XQuery.GetSyncPendingCount(MainLib.SalesRepDB.m_sTableName);
                            if (value21 > 0)
                            {
                                pendingRecord += value21;
                            }
                        }
                    }
                    //Loader
                    if (App.SelectedApp == AppType.LOADER)
                    {
                        if (MainDefinitions.SalesOrderSupTblDB.CheckThisTableExists())
                        {
                            int value20 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.SalesOrderSupTblDB.m_sTableName);
                            if (value20 > 0)
                            {
                                pendingRecord += value20;
                            }
                        }

                        if (MainDefinitions.SOLineItemSupTblDB.CheckThisTableExists())
                        {
                            int value22 = this.objRadius360XQuery.GetSyncPendingCount(MainDefinitions.SOLineItemSupTblDB.m_sTableName);
                            if (value22 > 0)
                            {
                                pendingRecord += value22;
                            }
                        }
                    }


                    // Example: 2 pending sales orders and 3 pending invoice rows give 5, so the
                    // colour is red and SyncCount is "5". With nothing pending the colour is green
                    // and SyncCount is "0".
                    if (pendingRecord > 0)
                    {
                        SyncStatusColorCode = Microsoft.Maui.Graphics.Colors.Red;
                    }
                    else
                    {
                        SyncStatusColorCode = Microsoft.Maui.Graphics.Colors.Green;
                    }

                    // Runs inside the dispatched lambda on the UI thread, so bound controls are
                    // updated from that thread.
                    SyncCount = pendingRecord.ToString();
                    // Also stores the total globally so other code can read it without a view
                    // model.
                    Radius360XGlobal.SyncCount = pendingRecord; 


                  }
                  catch (Exception exDispatch)
                  {
                      // Errors inside the queued work are passed to BaseViewModel.AppErrorLogs
                      // with this class and method name.
                      BaseViewModel.AppErrorLogs(exDispatch, nameof(BBaseViewModel), nameof(SetPending));
                  }
                });
            }
            catch (Exception ex)
            {
                // This catch covers only a failure to queue the work, for example when
                // Application.Current is null.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

        }


        /// <summary>
        /// Hides the backdrop if it is showing and does nothing otherwise.
        /// </summary>
        public void BackdropClose()
        {
            if (IsVisibleBackdrop)
            {
                IsVisibleBackdrop = false;
            }
        }

        /// <summary>
        /// Partial hook generated by the toolkit. The property setter calls it only when
        /// IsActivityInProgres actually changes, and it mirrors the new value into
        /// Radius360XGlobal.IsLoading.
        /// </summary>
        partial void OnIsActivityInProgresChanged(bool value)
        {

            if (value == true)
            {
                Radius360XGlobal.IsLoading = true;
            }
            else
            {
                Radius360XGlobal.IsLoading = false;
            }
        }


        
    }
}
