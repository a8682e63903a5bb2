using BelraTro.Helpers;
using System;
using System.Diagnostics;
using System.IO;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Platform;
using BelraTro.Models;
using BelraTro.Views;
using static SQLite.SQLite3;
using Microsoft.Maui.Storage;
using SQLite;
using CommunityToolkit.Mvvm.Messaging.Messages;
using System.Threading;
using BelraTro.Generics;

namespace BelraTro
{
    public partial class App : Application
    {
        public static double TotalRAM { get; set; } = 1.0;

        public static bool ProductImagesSynced=true;
        public static bool IsSubmitClick;

         private static Radius360XGlobal mg_rxGlobals = null;
        private static MainLib mg_rxMainLib = null;
        public static object context;
        static Stopwatch stopWatch = new Stopwatch();
        private static System.Threading.Timer timer;
        private static Action<string> clockCallback;
        private static int clockTimerStarted;
        public const double MinimumRequiredRAM = 4.0;

        public static string SeletedFlyoutPage { get; set; }

        public static AppType SelectedApp { get; set; }

        public App()
        {
            InitializeComponent();
            Application.Current.UserAppTheme = AppTheme.Light;
            if (App.mg_rxGlobals == null)
            {
                App.mg_rxGlobals = new Radius360XGlobal();
                Logger.LogInfo("App", "App.mg_rxGlobals just defined");
            }

            if (App.mg_rxMainLib == null)
            {
                App.mg_rxMainLib = new MainLib();
                Logger.LogInfo("App", "App.mg_rxMainLib just defined");
            }
            if (App.mg_rxMainLib != null)
            {
                Logger.LogInfo("App", "App.mg_rxMainLib != null calling CheckLayout()");
                App.mg_rxMainLib.CheckLayout(context);
            }

            if (App.mg_rxMainLib.GetConstructorLayoutNotCreated())
            {
                Logger.LogInfo("App", "App.mg_rxMainLibGetConstructorLayoutNotCreated() is true calling PreInitializeMainLib()");
                mg_rxMainLib.PreInitializeMainLib();
            }
            // create MASTER DATABASE if not exists with files.
            CreateProgram();
            CreateLayout();
            CreateMasters();
            ModifyEntry();
            AppInitializeMainLib();


            MainPage = new Login();
        }

        protected override Window CreateWindow(IActivationState activationState)
        {
            Window window = base.CreateWindow(activationState);

            // In Window, specify MinimumHeight and MinimumWidth to enable resizing when 
            // running on desktop platforms

            if (DeviceInfo.Platform != DevicePlatform.MacCatalyst || DeviceInfo.Platform != DevicePlatform.Android)
            {
                window.MinimumHeight = 600;
                window.MinimumWidth = 1000;
            }

            return window;
        }

        private void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            KeyValueModel model = new KeyValueModel();
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                model.IsConnected = true;
                model.Key = "NETWORK_STATUS";
                WeakReferenceMessenger.Default.Send(new NetworkStatusMessage(model));
            }
            else
            {
                model.IsConnected = false;
                model.Key = "NETWORK_STATUS";
                WeakReferenceMessenger.Default.Send(new NetworkStatusMessage(model));
            }
        }

        private void ModifySearchbar()
        {
#if WINDOWS
            SearchBarHandler.Mapper.AppendToMapping("MyCustomization", (handler, view) =>
            {
                handler.PlatformView.BorderBrush = Microsoft.Maui.Graphics.Color.FromArgb("#0B73BA").ToPlatform();
                handler.PlatformView.Background = Microsoft.Maui.Graphics.Colors.White.ToPlatform();
                handler.PlatformView.CornerRadius = new Microsoft.UI.Xaml.CornerRadius(20);
            });
#endif
        }

        public static Radius360XGlobal GetGlobals()
        {
            if (mg_rxGlobals != null)
            {
                return mg_rxGlobals;
            }
            return null;
        }

        public static void AppInitializeMainLib()
        {
            Logger.LogInfo("App", "AppInitializeMainLib, Welcome");
            mg_rxMainLib.InitializeMainLib();
            Logger.LogInfo("App", "AppInitializeMainLib, Completed");
        }

        private void ModifyEntry()
        {
#if WINDOWS
            EntryHandler.Mapper.AppendToMapping("MyCustomization", (handler, view) =>
            {
                handler.PlatformView.BorderBrush = Microsoft.Maui.Graphics.Colors.Transparent.ToPlatform();
                handler.PlatformView.BorderThickness = Microsoft.Maui.Thickness.Zero.ToPlatform();
                handler.PlatformView.Background = Microsoft.Maui.Graphics.Colors.Transparent.ToPlatform();
            });
#endif
        }

        private void CreateMasters()
        {
            try
            {
                NativeService nativeService = new NativeService();
                string _dbPath = nativeService.GetPath();
                string _dbDilimiter = ".sqlite";

                if (Directory.Exists(_dbPath))
                {
                    Radius360XGlobal rg = new Radius360XGlobal();
                    string _dbName = "";
                    _dbName = "MasterSARadius360XTemp";
                    _dbName = _dbName + _dbDilimiter;

                    string _dbPath1 = System.IO.Path.Combine(_dbPath, _dbName);

                    try
                    {
                        if (!string.IsNullOrEmpty(_dbPath1))
                        {
                            using (_ = new SQLiteConnection(_dbPath1, true))
                            {
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        
                    }
                }
            }
            catch (System.Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name);
            }             
        }

        private void CreateLayout()
        {
            try
            {
                NativeService nativeService = new NativeService();
                string _dbPath = nativeService.GetPath();
                string _dbDilimiter = ".sqlite";

                if (Directory.Exists(_dbPath))
                {
                    Radius360XGlobal rg = new Radius360XGlobal();
                    string _dbName = "";
                    _dbName = "Radius360XLayout";
                    _dbName = _dbName + _dbDilimiter;

                    string _dbPath1 = System.IO.Path.Combine(_dbPath, _dbName);

                    try
                    {
                        if (!string.IsNullOrEmpty(_dbPath1))
                        {
                            using (_ = new SQLiteConnection(_dbPath1, true))
                            {

                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        
                    }
                }
            }
            catch (System.Exception ex)
            {

                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }


        private void CreateProgram()
        {
            try
            {
                NativeService nativeService = new NativeService();
                string _dbPath = nativeService.GetPath();
                string _dbDilimiter = ".sqlite";

                if (Directory.Exists(_dbPath))
                {
                    Radius360XGlobal rg = new Radius360XGlobal();
                    string _dbName = "";
                    _dbName = "ProgramSARadius360X";
                    _dbName = _dbName + _dbDilimiter;

                    string _dbPath1 = System.IO.Path.Combine(_dbPath, _dbName);

                    try
                    {
                        if (!string.IsNullOrEmpty(_dbPath1))
                        {
                            using (_ = new SQLiteConnection(_dbPath1, true))
                            {

                            }
                        }
                    }
                    catch (System.Exception ex)
                    {

                    }
                }
            }
            catch (System.Exception ex)
            {

                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public static void StartTimer(Action<string> callback = null)
        {
            stopWatch.Start();
            if (callback != null)
            {
                clockCallback = callback;
            }
            if (Interlocked.CompareExchange(ref clockTimerStarted, 1, 0) != 0)
            {
                return;
            }
            Application.Current.Dispatcher.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                string hours = stopWatch.Elapsed.Hours.ToString();
                string minutes = stopWatch.Elapsed.Minutes.ToString();
                string seconds = stopWatch.Elapsed.Seconds.ToString();
                string timeString = hours + " : " + minutes + " : " + seconds;
                clockCallback?.Invoke(timeString);
                return true;
            });
        }

        public static void StopTimer(Action<string> callback = null)
        {
            stopWatch.Stop();
            stopWatch.Reset();
            if (callback != null)
            {
                callback("0:0:0");
            }
        }

        public static void ResetTimer(Action<string> callback = null)
        {
            stopWatch.Reset();
            StartTimer(null);
            var startSyncDate = Radius360XGlobal.GetStartSyncDate();
            if (!string.IsNullOrEmpty(startSyncDate) || !string.IsNullOrWhiteSpace(startSyncDate))
            {
                if (callback != null)
                {
                    callback("Last updated at: " + DateTime.Parse(startSyncDate).ToLocalTime().ToString() + " (" + TimeZoneInfo.Local.StandardName + ")");
                }
            } else if (callback != null)
            {
                callback("Last updated at: " + DateTime.Now.ToLocalTime() + " (" + TimeZoneInfo.Local.StandardName + ")");
            }
            
        }

        public static void DisposeTimer()
        {
            ResetTimer(null);
            FrequencyTimer();
        }

        public static void FrequencyTimer()
        {
            try
            {
                // dispose if not logged in
                if (!Radius360XGlobal.IsLoggedIn)
                {
                    if (timer != null)
                    {
                        timer.Dispose();
                    }
                    return;
                }

                TimeSpan infiniteTimeSpan = System.Threading.Timeout.InfiniteTimeSpan;
                // get the time setting;
                string UpdateFrequency = "0";
                var ProductUse = new DBProgramUse();
                if (ProductUse != null)
                {
                    User user = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
                    if (user != null && !string.IsNullOrEmpty(user.UpdateFrequency))
                    {
                        UpdateFrequency = user.UpdateFrequency;
                    }

                    // dispose if set to use update button
                    if (UpdateFrequency == "Use Update Button" || UpdateFrequency == "0")
                    {
                        if (timer != null)
                        {
                            timer.Dispose();
                        }
                        return;
                    }
                }

                TimeSpan second = TimeSpan.FromMinutes(Int32.Parse(UpdateFrequency));
                if (timer != null)
                {
                    timer.Dispose();
                }
                timer = new System.Threading.Timer((obj) =>
                {
                    ResetTimer(null);
                    if (Radius360XGlobal.IsConnection())
                    {
                        UpdateDataCommon.SyncAll(null, "FromTimer");
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                },
                    null, second, Timeout.InfiniteTimeSpan
                );
            }
            catch (System.Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
                   System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
