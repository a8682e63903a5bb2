/*
 * A base view model that holds bindable screen state and raises change notifications for it:
 * loading and busy flags, search text, date bounds, page size and orientation flags, grid layout
 * definitions and the network bar. The constructor creates a query object, shows the network bar
 * from the connection check, clears the global loading flag and replaces the shared static sales
 * rep with the one the query returns. Every property setter goes through SetProperty, which stores
 * and notifies only on a real change. SetDynamicProperty and GetDynamicProperty fetch grid
 * definitions by view and grid name, and AppErrorLogs writes exceptions to a local log table
 * marked for sync.
 */
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui.Devices;
using BelraTro.Models;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

using Debug = System.Diagnostics.Debug;

namespace BelraTro
{
    public class BaseViewModel : INotifyPropertyChanged
	{
        /// <summary>
        /// Static, so one instance is shared by every view model; each constructor overwrites it,
        /// and AppErrorLogs reads it for the sales rep ID.
        /// </summary>
        public static SalesRep SalesRep = new SalesRep();

        public Radius360Query objRadius360XQuery;

		public int currentCount;
		public int loadedItemCount;
		public int itemCount;
		public bool itemLoadMoreItem;

        private bool isLoadingMoreItems;
        private System.Threading.Timer timer;
        private string appVersion;

        private string syncPendingCount;

        public int batchCount = 15;
        /// <summary>
        /// Starts as "0:0:0" so a bound label shows a zeroed time before any update arrives.
        /// </summary>
        private string updateRemanningTime = "0:0:0";

        bool objIsBusy;
        bool objIsAcitivityEnable;
        bool objIsEnabled;
        string title = string.Empty;
 
        string apiType;
 
        bool isVisibleWareHouse;
  
        string searchBarText = string.Empty;
 
        /// <summary>
        /// Each view model gets its own SearchBar instance rather than sharing one.
        /// </summary>
        SearchBar searchBar = new SearchBar();
 
        DateTime maximumDate;
 
        DateTime minimumDate;
 
        /// <summary>
        /// Starts true, unlike the other visibility flags, which default to false.
        /// </summary>
        bool isPendingSyncCount = true;
        
        Grid menuGrid = new Grid();
 
        bool networkBarVisibility;
        bool statusBarVisibility;
        string updatedTime;
        ButtonProperty buttonProperty = new ButtonProperty();
        GridProperty gridProperty = new GridProperty();
        List<MasterGridCustom> gridPropertyList = new List<MasterGridCustom>();
        GridProperty gridDetailProperty = new GridProperty();
       
		#region Methods

		/// <summary>
		/// The network bar state is set before the sales rep is loaded, so bindings see it even if
		/// the query is slow.
		/// </summary>
		public BaseViewModel()
        {
            objRadius360XQuery = new Radius360Query();

            // The bar is shown when there is no connection and hidden when there is one.
            if (!Radius360XGlobal.IsConnection())
            {
                NetworkBarVisibility = true;
            }
            else
                NetworkBarVisibility = false;

            Radius360XGlobal.IsLoading = false;

            // Reassigning the static field means the most recently constructed view model decides
            // the sales rep all instances see.
            SalesRep = objRadius360XQuery.GetSalesRep();

        }
     
       
		#endregion
        /// <summary>
        /// Assigning through the property already notifies when the list changes; the explicit
        /// OnPropertyChanged raises it again, so bindings refresh even when the lookup returns the
        /// same list reference. If the lookup throws, the exception is swallowed and the previous
        /// list stays in place.
        /// </summary>
        public void SetDynamicProperty(string viewName, string gridName, string gridDetails = "")
        {
            try
            {
                GridPropertyList = Radius360XGlobal.GetGridPropertyList(viewName, gridName);
                OnPropertyChanged("GridPropertyList");
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Unlike SetDynamicProperty, this returns the definitions without touching
        /// GridPropertyList or raising any notification.
        /// </summary>
        public List<MasterGridCustom> GetDynamicProperty(string viewName, string gridName, string gridDetails = "")
        {
            // If the lookup throws, this empty list is what the caller gets back.
            List<MasterGridCustom> getGridProjperty = new List<MasterGridCustom>();

            try
            {
                 getGridProjperty   = Radius360XGlobal.GetGridPropertyList(viewName, gridName);
            }
            catch (Exception ex)
            {
            }

            return getGridProjperty;
        }
        /// <summary>
        /// Writes one log row only when the error-log table exists; otherwise the exception is
        /// dropped silently.
        /// </summary>
        public static void AppErrorLogs(Exception ex, string viewName, string methodName, string loginUserId = "")
        {
            try
            {
                if (MainDefinitions.AppErrorLogDB.CheckThisTableExists())
                {
                    // The argument 1 skips this method's own frame, and true asks for file and
                    // line information.
                    StackTrace st = new StackTrace(1, true);
                    st.GetFrame(0).GetFileLineNumber();
                    AppErrorLog objAppErrorLogDB = new AppErrorLog();
                    objAppErrorLogDB.StackTrack = ex.StackTrace;
                    objAppErrorLogDB.ExceptionMessage = ex.Message;
                    objAppErrorLogDB.ViewName = viewName;
                    objAppErrorLogDB.MethodName = methodName;
                    // A value of 1 marks the row as not yet synced.
                    objAppErrorLogDB.SyncPending = 1;
                    objAppErrorLogDB.UserId = Radius360XGlobal.GetLoginUserGUID();
                    // The null-conditional keeps logging working when no sales rep has been
                    // loaded.
                    objAppErrorLogDB.SalesRepId = SalesRep?.ID;
                    objAppErrorLogDB.TimeCreated = Radius360XGlobal.FormulateDate();
                    objAppErrorLogDB.TimeModified = Radius360XGlobal.FormulateDate();
                    // Dates are converted after both timestamps are set and before the row is
                    // saved.
                    objAppErrorLogDB.ConvertDates();
                    MainDefinitions.AppErrorLogDB.SaveItem(objAppErrorLogDB);
                }
            }
            catch (Exception exe)
            {
                // A failure while logging is logged once more with methodName "AppErrorLogs". If
                // that nested attempt also fails, its methodName is "AppErrorLogs", so the
                // condition is false and the recursion stops. For example, failing with methodName
                // "Save" leads to one retry; a second failure ends there. A viewName of
                // "FullDataStateEnum" also prevents the retry.
                if(viewName != "FullDataStateEnum" && methodName != "AppErrorLogs")
                AppErrorLogs(exe, viewName, "AppErrorLogs", "");
            }
        }
        #region  Properties
        public bool IsLoadingMoreItems
        {
            get { return isLoadingMoreItems; }
            set { SetProperty(ref isLoadingMoreItems, value); }
        }

        public String AppVersion
        {
            get { return appVersion; }
            set
            {
                SetProperty(ref appVersion, value);
            }
        }

        public string SyncPendingCount
        {
            get { return syncPendingCount; }
            set
            {
                SetProperty(ref syncPendingCount, value);
            }
        }

        public string UpdateRemanningTime
        {
            get { return updateRemanningTime; }
            set
            {
                SetProperty(ref updateRemanningTime, value);
            }
        }
        public string ApiType {
            get { return apiType; }
            set
            { 
                SetProperty(ref apiType, value);
            }
        }
        /// <summary>
        /// The private setter assigns directly, without raising PropertyChanged, so bindings are
        /// not told when it changes.
        /// </summary>
        public double Progress { get; private set; }
        public bool IsBusy
        {
            get { return objIsBusy; }
            set { SetProperty(ref objIsBusy, value); }
        }
        public bool IsAcitivityEnable
        {
            get { return objIsAcitivityEnable; }
            set { SetProperty(ref objIsAcitivityEnable, value); }
        }
        public bool IsEnabled
        {
            get { return objIsEnabled; }
            set { SetProperty(ref objIsEnabled, value); }
        }
        public bool IsVisibleWareHouse
        {
            get { return isVisibleWareHouse; }
            set { SetProperty(ref isVisibleWareHouse, value); }
        }

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string SearchBarText
        {
            get { return searchBarText; }
            set { SetProperty(ref searchBarText, value); }
        }
        public SearchBar SearchBar
        {
            get { return searchBar; }
            set { SetProperty(ref searchBar, value); }
        }
        public DateTime MaximumDate
        {
            get { return maximumDate; }
            set { SetProperty(ref maximumDate, value); }
        }
        public DateTime MinimumDate
        {
            get { return minimumDate; }
            set { SetProperty(ref minimumDate, value); }
        }

        public Grid MenuGrid
        {
            get { return menuGrid; }
            set { SetProperty(ref menuGrid, value); }
        }
        public bool NetworkBarVisibility
        {
            get { return networkBarVisibility; }
            set { SetProperty(ref networkBarVisibility, value); }
        }

        public bool StatusBarVisibility
        {
            get { return statusBarVisibility; }
            set { SetProperty(ref statusBarVisibility, value); }
        }
        public bool IsPendingSyncCount
        {
            get { return isPendingSyncCount; }
            set { SetProperty(ref isPendingSyncCount, value); }
        }

        public string UpdatedTime
        {
            get { return updatedTime; }
            set { SetProperty(ref updatedTime, value); }
        }
        public ButtonProperty ButtonProperty
        {
            get { return buttonProperty; }
            set { SetProperty(ref buttonProperty, value); }
        }
        public GridProperty GridProperty
        {
            get { return gridProperty; }
            set { SetProperty(ref gridProperty, value); }
        }
        public List<MasterGridCustom> GridPropertyList
        {
            get { return gridPropertyList; }
            set { SetProperty(ref gridPropertyList, value); }
        }
        public GridProperty GridDetailProperty
        {
            get { return gridDetailProperty; }
            set { SetProperty(ref gridDetailProperty, value); }
        }
        bool isActivityInProgress;
        public bool IsActivityInProgres
        {
            get { return isActivityInProgress; }
            set { SetProperty(ref isActivityInProgress, value); }
        }
        bool isVisibleBackdrop;
        public bool IsVisibleBackdrop
        {
            get { return isVisibleBackdrop; }
            set { SetProperty(ref isVisibleBackdrop, value); }
        }
        bool isVisibleMoreBtn;
        public bool IsVisibleMoreBtn
        {
            get { return isVisibleMoreBtn; }
            set { SetProperty(ref isVisibleMoreBtn, value); }
        }
        bool isVisiblePortrait;
        public bool IsVisiblePortrait
        {
            get { return isVisiblePortrait; }
            set { SetProperty(ref isVisiblePortrait, value); }
        }
        bool isVisibleLandscape;
        public bool IsVisibleLandscape
        {
            get { return isVisibleLandscape; }
            set { SetProperty(ref isVisibleLandscape, value); }
        }
        double pageHeight;
        public double PageHeight
        {
            get { return pageHeight; }
            set { SetProperty(ref pageHeight, value); }
        }
        double pageWidth;
        public double PageWidth
        {
            get { return pageWidth; }
            set { SetProperty(ref pageWidth, value); }
        }
        #endregion
        #region Events

        /// <summary>
        /// A plain auto-property with no change notification, so replacing the command later is not
        /// announced to bindings.
        /// </summary>
        public Command SearchCommand { get; set; }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Returns false and raises nothing when the value is equal under the default comparer. For
        /// example, setting Title to "Orders" when it is already "Orders" returns false. Otherwise
        /// it stores the value, runs the optional onChanged callback, then notifies under the
        /// caller's property name, which is filled in by CallerMemberName.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value,
                                       [CallerMemberName] string propertyName = "",
                                       Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();

            OnPropertyChanged(propertyName);
            return true;
        }

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			// Copying the delegate to a local means a handler that unsubscribes between the null
			// check and the invoke cannot cause a null reference.
			var changed = PropertyChanged;
			if (changed == null)
				return;

			changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion
	}
}
