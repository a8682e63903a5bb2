/*
 * MainLib keeps the app's local data tables as static, lazily created table objects and runs the
 * startup checks that decide whether each store can be kept or must be rebuilt. Startup goes like
 * this: PreInitializeMainLib reads the layout and config rows and sets the app GUID and name.
 * Next, InitializeMainLib registers table names and creates the tables. The version checks then
 * compare the first stored Version row with fixed numbers; if the row is missing or differs, every
 * opened table is closed, the store is deleted and a fresh version row or layout copy is written.
 * Static state is shared by every instance, so these steps affect the whole process.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.ApplicationModel;
using BelraTro.Models;
using static BelraTro.MainLib;

namespace BelraTro
{
    public class MainLib : MainDefinitions
    {
		public const int APPLICATION_VERSION_MAJOR = 1;
		public const int APPLICATION_VERSION_MINOR = 1;
		public const int APPLICATION_VERSION_REVISION = 17;

		/// <summary>
		/// Each construction calls SetNames on these accessors; reading an accessor creates its
		/// table object on first use, so constructing MainLib also instantiates these tables.
		/// </summary>
		public MainLib()
		: base ()
		{
			OrderProcessingLogDB.SetNames(new OrderProcessingLog());
			OrderGuideItemDB.SetNames(new OrderGuideItem ());
			Radius360SyncStatusDB.SetNames(new Radius360SyncStatus());
			Radius360SyncStatusLocalDB.SetNames(new Radius360SyncStatusLocal());
			DeliverdDocumentDB.SetNames(new DeliverdDocument());
			VersionLayoutDB.SetNames(new Models.Version ());
			AppLayoutDB.SetNames(new AppLayout ());

			RMRenewStatsDB.SetNames(new RMRenewStats());


		}

		/// <summary>
		/// The base databases are initialized first, and only then are this class's tables created
		/// if absent, so base setup is in place before the derived tables are created.
		/// </summary>
		public static void InitilizeMainLibDatabase()
		{
			//
			// Call base startup functions
			//
			MainDefinitions.InitializeMainLibDatabases();

			OrderProcessingLogDB.CreateIfNotExist();
			OrderGuideItemDB.CreateIfNotExist ();
			Radius360SyncStatusDB.CreateIfNotExist();
			Radius360SyncStatusLocalDB.CreateIfNotExist();
			DeliverdDocumentDB.CreateIfNotExist ();
			VersionLayoutDB.CreateIfNotExist ();
			AppLayoutDB.CreateIfNotExist();

		}

		/// <summary>
		/// The static mg_bInitOnlyOnce flag makes the name registration run on the first call in
		/// the process only, across all instances; table creation and InitializeMainLibDefinitions
		/// still run on every call.
		/// </summary>
		public void InitializeMainLib()
        {
            Logger.LogInfo("MainLib", "InitializeMainLib Welcome!");

			if(!mg_bInitOnlyOnce)
			{
				mg_bInitOnlyOnce = true;

				Logger.LogInfo("MainLib", "InitializeMainLib Setting Names");

				VersionDB.SetNames(new Models.Version());
				VersionProgramDB.SetNames(new Models.Version());


				VersionDB.SetNames(new Models.Version ());

				VersionProgramDB.SetNames(new Models.Version ());
				ProgramDB.SetNames(new UserProgram ());

			}

			InitilizeMainLibDatabase();

			InitializeMainLibDefinitions();
		}


		/// <summary>
		/// Holds the result of the last checkLayoutDatabaseVersion call made through CheckLayout:
		/// true when the stored layout version row matched or was null, false when the layout store
		/// was rebuilt. It stays false until CheckLayout runs.
		/// </summary>
		bool m_bConstructorLayoutNotCreated = false;
		public void CheckLayout(object AndroidContext = null)
		{
			//
			// Check layouts
			//
			m_bConstructorLayoutNotCreated = checkLayoutDatabaseVersion(AndroidContext);

		}
		public bool GetConstructorLayoutNotCreated()
		{
			return m_bConstructorLayoutNotCreated;
		}


		/// <summary>
		/// This must run before checkMasterDatabaseVersion, because that check compares the stored
		/// GUID with mg_appGUID. If no layout matches mg_pageGUID, mg_appGUID keeps its previous
		/// value (initially ""), and the master check then compares against that value and rewrites
		/// the store with it.
		/// </summary>
		public void PreInitializeMainLib()
        {
			//
			// Call base layout config functions
			//
			GetConfigForApp();

			if (mg_applicationMainLayout != null)
            {
                // Both the app GUID and the default GUID take the layout's PageToGUIDBtn1 value,
                // and the app name takes PageToGUIDBtn2.
                mg_appGUID = mg_applicationMainLayout.PageToGUIDBtn1;
				mg_appDefGUID = mg_applicationMainLayout.PageToGUIDBtn1;
				mg_sAppName = mg_applicationMainLayout.PageToGUIDBtn2;
            }
        }

		/// <summary>
		/// Does the same as PreInitializeMainLib but loads the config list before the layout, and
		/// it also reloads mg_LayoutList first; GetLayoutForPage reads the layout rows again
		/// anyway.
		/// </summary>
		public static void ReInitializeMainLib()
		{
			//
			// Page back from config layout to main
			//
			mg_LayoutList = AppLayoutDB.GetItems();
			mg_ConfigList = AppConfigDB.GetItems();
			mg_applicationMainLayout = GetLayoutForPage(mg_pageGUID);

			//
			// Call base layout config functions
			//
			if (mg_applicationMainLayout != null)
			{
				mg_appGUID = mg_applicationMainLayout.PageToGUIDBtn1;
				mg_appDefGUID = mg_applicationMainLayout.PageToGUIDBtn1;
				mg_sAppName = mg_applicationMainLayout.PageToGUIDBtn2;
			}
		}

		/// <summary>
		/// Each test checks the backing field, not the property, because reading the property would
		/// create a table object just to close it; tables never accessed are skipped. The base
		/// master tables are closed last.
		/// </summary>
		public static void CloseMasterDatatables()
        {
			if(orderProcessingLogDBR != null)
			{
				OrderProcessingLogDB.Close();
			}

			if(orderGuideItemDBR != null)
			{
				OrderGuideItemDB.Close();
			}

			if(radius360SyncStatusDBR != null)
			{
				Radius360SyncStatusDB.Close();
			}

			if (radius360SyncStatusLocalDBR != null)
			{
				Radius360SyncStatusLocalDB.Close();
			}

			if (deliverdDocumentDBR != null)
			{
				DeliverdDocumentDB.Close();
			}

			if (rmrenewStatsDBR != null)
			{
				RMRenewStatsDB.Close();
			}

			MainDefinitions.CloseMasterDatatablesMain();

			return;
        }

		/// <summary>
		/// Closes only the program tables that have been created; the program-level CompanyDetail
		/// and r360stats tables are not part of this group.
		/// </summary>
		public static void CloseProgramDatatables()
		{
			if(versionProgramDBR != null)
			{
				VersionProgramDB.Close();
			}

			if (programDBR != null)
			{
				ProgramDB.Close();
			}
			return;
		}

		/// <summary>
		/// The layout group includes the layout version table, so the layout version row is also
		/// released here.
		/// </summary>
		public static void CloseLayoutDatatables()
		{
			if(applayoutDBR != null)
			{
				AppLayoutDB.Close();
			}

			if (appconfigDBR != null)
			{
				AppConfigDB.Close();
			}

			if (versionLayoutDBR != null)
			{
				VersionLayoutDB.Close();
			}

			return;
		}

		/// <summary>
		/// Every accessor below follows one pattern: create the table object on the first read,
		/// store it in the static backing field and return that same object afterwards. Once a
		/// property has been read, its field is non-null and the matching Close method will act on
		/// it.
		/// </summary>
		public static GenericLayoutDB<AppLayout> AppLayoutDB
		{
			get
			{
				if (applayoutDBR == null)
				{
					applayoutDBR = new GenericLayoutDB<AppLayout>();
				}

				return applayoutDBR;
			}
		}

		public static GenericProgramDB<r360stats> r360statsDB
		{
			get
			{
				if (r360statsdbr == null)
				{
					r360statsdbr = new GenericProgramDB<r360stats>();
				}

				return r360statsdbr;
			}
		}

		public static GenericLayoutDB<AppConfig> AppConfigDB
		{
			get
			{
				if (appconfigDBR == null)
				{
					appconfigDBR = new GenericLayoutDB<AppConfig>();
				}

				return appconfigDBR;
			}
		}


		public static GenericDB<OrderProcessingLog> OrderProcessingLogDB
		{
			get
			{
				if (orderProcessingLogDBR == null)
				{
					orderProcessingLogDBR = new GenericDB<OrderProcessingLog>();
				}

				return orderProcessingLogDBR;
			}
		}

		public static GenericDB<Radius360SyncStatus> Radius360SyncStatusDB
		{
			get
			{
				if (radius360SyncStatusDBR == null)
				{
					radius360SyncStatusDBR = new GenericDB<Radius360SyncStatus>();
				}

				return radius360SyncStatusDBR;
			}
		}

		public static GenericDB<Radius360SyncStatusLocal> Radius360SyncStatusLocalDB
		{
			get
			{
				if (radius360SyncStatusLocalDBR == null)
				{
					radius360SyncStatusLocalDBR = new GenericDB<Radius360SyncStatusLocal>();
				}

				return radius360SyncStatusLocalDBR;
			}
		}

		public static GenericProgramDB<UserProgram> ProgramDB
		{
			get
			{
				if (programDBR == null)
				{
					programDBR = new GenericProgramDB<UserProgram>();
				}

				return programDBR;
			}
		}

		public static GenericProgramDB<CompanyDetail> CompanyDetailDB
		{
			get
			{
				if (companyDetailDBR == null)
				{
					companyDetailDBR = new GenericProgramDB<CompanyDetail>();
				}

				return companyDetailDBR;
			}
		}

		public static GenericProgramDB<RMRenewStats> RMRenewStatsDB
		{
			get
			{
				if (rmrenewStatsDBR == null)
				{
					rmrenewStatsDBR = new GenericProgramDB<RMRenewStats>();
				}

				return rmrenewStatsDBR;
			}
		}

		public static GenericDB<DeliverdDocument> DeliverdDocumentDB
		{
			get
			{
				if (deliverdDocumentDBR == null)
				{
					deliverdDocumentDBR = new GenericDB<DeliverdDocument>();
				}

				return deliverdDocumentDBR;
			}
		}

		public static GenericProgramDB<Models.Version> VersionProgramDB
		{
			get
			{
				if (versionProgramDBR == null)
				{
					versionProgramDBR = new GenericProgramDB<Models.Version>();
				}

				return versionProgramDBR;
			}
		}

		public static GenericLayoutDB<Models.Version> VersionLayoutDB
		{
			get
			{
				if (versionLayoutDBR == null)
				{
					versionLayoutDBR = new GenericLayoutDB<Models.Version>();
				}

				return versionLayoutDBR;
			}
		}

		public static GenericDB<ReceivePaymentApplyTo> ReceivePaymentApplyTODB
		{
			get
			{
				if (receivePaymentApplyToDBR == null)
				{
					receivePaymentApplyToDBR = new GenericDB<ReceivePaymentApplyTo>();
				}

				return receivePaymentApplyToDBR;
			}
		}


		public static GenericDB<PaymentMethod> CollectionTypesDB
		{
			get
			{
				if (paymentMethodDBR == null)
				{
					paymentMethodDBR = new GenericDB<PaymentMethod>();
				}

				return paymentMethodDBR;
			}
		}




		public static GenericDB<Term> CustomerTermsDB
		{
			get
			{
				if (termDBR == null)
				{
					termDBR = new GenericDB<Term>();
				}

				return termDBR;
			}
		}



		public static GenericDB<SOPickingOrderItemNote> SOPickingOrderItemNotesDB
		{
			get
			{
				if (sOPickingOrderItemNoteDBR == null)
				{
					sOPickingOrderItemNoteDBR = new GenericDB<SOPickingOrderItemNote>();
				}

				return sOPickingOrderItemNoteDBR;
			}
		}

		public static GenericDB<DeliveryAcknowledgement> InvoiceStopDB
		{
			get
			{
				if (deliveryAcknowledgementDBR == null)
				{
					deliveryAcknowledgementDBR = new GenericDB<DeliveryAcknowledgement>();
				}

				return deliveryAcknowledgementDBR;
			}
		}

		public static GenericDB<DeliveryAcknowledgementLink> InvoiceImageDB
		{
			get
			{
				if (deliveryAcknowledgementLinkDBR == null)
				{
					deliveryAcknowledgementLinkDBR = new GenericDB<DeliveryAcknowledgementLink>();
				}

				return deliveryAcknowledgementLinkDBR;
			}
		}

		public static GenericDB<UnitOfMeasure> PackagesDB
		{
			get
			{
				if (unitOfMeasureDBR == null)
				{
					unitOfMeasureDBR = new GenericDB<UnitOfMeasure>();
				}

				return unitOfMeasureDBR;
			}
		}

		public static GenericDB<ItemImage> ItemImagesDB
		{
			get
			{
				if (itemImagesDBR == null)
				{
					itemImagesDBR = new GenericDB<ItemImage>();
				}

				return itemImagesDBR;
			}
		}


		/// <summary>
		/// The only accessor here backed by NonIdDB rather than GenericDB, GenericProgramDB or
		/// GenericLayoutDB.
		/// </summary>
		public static NonIdDB<SalesCallPriceListRestriction> SalesCallPriceListRestrictionsDB
		{
			get
			{
				if (salesCallPriceListRestrictionDBR == null)
				{
					salesCallPriceListRestrictionDBR = new NonIdDB<SalesCallPriceListRestriction>();
				}

				return salesCallPriceListRestrictionDBR;
			}
		}

		public static GenericDB<SalesRepCustomerRelation> SalesCallsDB
		{
			get
			{
				if (salesRepCustomerRelationDBR == null)
				{
					salesRepCustomerRelationDBR = new GenericDB<SalesRepCustomerRelation>();
				}

				return salesRepCustomerRelationDBR;
			}
		}


		public static GenericDB<CustomerShippingMethodRelation> ScheduledDriverDB
		{
			get
			{
				if (customerShippingMethodRelationDBR == null)
				{
					customerShippingMethodRelationDBR = new GenericDB<CustomerShippingMethodRelation>();
				}

				return customerShippingMethodRelationDBR;
			}
		}














		public static GenericDB<UserRole> User_RolesDB
		{
			get
			{
				if (userRoleDBR == null)
				{
					userRoleDBR = new GenericDB<UserRole>();
				}

				return userRoleDBR;
			}
		}


        /// <summary>
        /// Reloads every layout row on each call and replaces mg_LayoutList as a side effect, then
        /// scans linearly and returns the first row whose ID compares equal to sPageGUID. It
        /// returns null when the list is null or nothing matches; a row with a null ID throws when
        /// it is reached.
        /// </summary>
        public static AppLayout GetLayoutForPage(string sPageGUID)
        {
            int i = 0;
            int end = 0;

            mg_LayoutList = AppLayoutDB.GetItems();

            if (mg_LayoutList != null)
            {
                end = mg_LayoutList.Count;
                for (i = 0; i < end; i++)
                {
                    if (mg_LayoutList[i].ID.CompareTo(sPageGUID) == 0)
                    {
                        return mg_LayoutList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The layout is resolved first, which also refreshes mg_LayoutList, and then the config
        /// list is loaded.
        /// </summary>
        public static void GetConfigForApp()
        {
            mg_applicationMainLayout = GetLayoutForPage(mg_pageGUID);
			mg_ConfigList = AppConfigDB.GetItems();
        }

		/// <summary>
		/// A row matches only when both its ClientId equals the logged-in client ID and its Name
		/// equals sName, compared ordinally and case-sensitively; the first match wins. For
		/// example, with client "A" and rows (B, x, 1) and (A, x, 2), asking for "x" returns "2".
		/// It returns "" when the config list is not loaded, no client ID is set, or nothing
		/// matches.
		/// </summary>
		public static string GetAppConfigValue(string sName)
		{
			string sValue = "";

			if (mg_ConfigList != null)
			{
				if(mg_sLoggedInClientId.Length > 0)
				{

					int i = 0;
					int end = 0;

					end = mg_ConfigList.Count;
					for (i = 0; i < end; i++)
					{
						if (mg_sLoggedInClientId.Equals(mg_ConfigList[i].ClientId))
						{
							if (mg_ConfigList[i].Name.Equals(sName))
							{
								return mg_ConfigList[i].Value;
							}
						}
					}
				}
			}
			return sValue;
		}
		/// <summary>
		/// The ID is stored as given; a null value makes later GetAppConfigValue calls throw on the
		/// Length check.
		/// </summary>
		public static void SetLoggedInClientId(string sClientId)
		{
			mg_sLoggedInClientId = sClientId;
		}

		public static string GetLoggedInClientId()
		{
			return mg_sLoggedInClientId;
		}

		/// <summary>
		/// Built once, when the class's static fields initialize, from the installed version
		/// reported by MAUI's VersionTracking.
		/// </summary>
		public static string APPLICATION_VERSION = "Version " + VersionTracking.Default.CurrentVersion.ToString();
		/// <summary>
		/// Fixed page ID that GetConfigForApp and ReInitializeMainLib use to pick the main layout
		/// row.
		/// </summary>
		static string mg_pageGUID = "79cc69e2-a75a-4bed-9d55-2961083afc6a";
		static AppLayout mg_applicationMainLayout = null;
		public static string mg_appGUID = "";
		public static string mg_sAppName = "";

		/// <summary>
		/// Set by the first InitializeMainLib call and never cleared in this class.
		/// </summary>
		public static bool mg_bInitOnlyOnce = false;
		public static bool mg_bSignatureTypedInAlso = false;
		public static string mg_sLoggedInClientId = "";

		public static bool mg_bLayoutLockedOut = false;

		/// <summary>
		/// Backing fields for the accessors above; each stays null until its property is first
		/// read, and the Close methods test these fields to decide what to close.
		/// </summary>
		public static GenericLayoutDB<AppLayout> applayoutDBR = null;
		public static GenericLayoutDB<AppConfig> appconfigDBR = null;
		public static GenericProgramDB<CompanyDetail> companyDetailDBR = null;
		public static GenericDB<OrderGuideItem> orderGuideItemDBR = null;
		public static GenericDB<DeliverdDocument> deliverdDocumentDBR = null;
		public static GenericProgramDB<UserProgram> programDBR = null;
		public static GenericProgramDB<Models.Version> versionProgramDBR = null;
		public static GenericLayoutDB<Models.Version> versionLayoutDBR = null;
		public static GenericProgramDB<RMRenewStats> rmrenewStatsDBR = null;
		public static GenericProgramDB<r360stats> r360statsdbr = null;

		public static GenericDB<OrderProcessingLog> orderProcessingLogDBR = null;
		public static GenericDB<Radius360SyncStatus> radius360SyncStatusDBR = null;

		public static GenericDB<Radius360SyncStatusLocal> radius360SyncStatusLocalDBR = null;

		/// <summary>
		/// Caches filled from the layout and config tables; they are refreshed only by
		/// GetLayoutForPage, GetConfigForApp and ReInitializeMainLib, so GetAppConfigValue sees
		/// rows as of the last refresh.
		/// </summary>
		public static List<AppLayout> mg_LayoutList = null;
		public static List<AppConfig> mg_ConfigList = null;

		/// <summary>
		/// A, B and C name the master, program and layout stores; these wrappers only forward to
		/// the matching check.
		/// </summary>
		public void PerformDatabaseACheckAndCopyIfNeeded(object AndroidContext)
		{
			checkMasterDatabaseVersion(AndroidContext);
		}

		public void PerformDatabaseBCheckAndCopyIfNeeded(object AndroidContext)
		{
			checkProgramDatabaseVersion(AndroidContext);
		}

		/// <summary>
		/// The layout check's true/false result is discarded here; use CheckLayout when the result
		/// is needed.
		/// </summary>
		public void PerformDatabaseCCheckAndCopyIfNeeded()
		{
			checkLayoutDatabaseVersion();
		}

		/// <summary>
		/// Forces a rebuild of the master store regardless of its stored version. All three groups
		/// are closed before DeleteDatabase runs.
		/// </summary>
		public void initACopyDatabasesFromResources(object AndroidContext)
		{
			CloseMasterDatatables();
			CloseLayoutDatatables();
			CloseProgramDatatables();

			VersionDB.DeleteDatabase();
			createNewMasterDatabaseVersion(AndroidContext);
		}

		public void initBCopyDatabasesFromResources(object AndroidContext)
		{
			CloseMasterDatatables();
			CloseLayoutDatatables();
			CloseProgramDatatables();

			VersionProgramDB.DeleteDatabase();
			createNewProgramDatabaseVersion(AndroidContext);
		}

		/// <summary>
		/// Only the first stored Version row is read. It is accepted only when its GUID equals
		/// mg_appGUID and its major, minor and revision equal 1, 0 and 78, the same values
		/// createNewMasterDatabaseVersion writes, so a freshly written row passes the next check
		/// while mg_appGUID stays the same. For example, a row with the right GUID but revision 77
		/// fails and causes a rebuild. An empty table also causes a rebuild; a null first row
		/// leaves everything unchanged.
		/// </summary>
		public void checkMasterDatabaseVersion(object AndroidContext)
		{
			if (VersionDB.GetCount()>0)
			{
				Models.Version entity = VersionDB.GetItems()[0];
				if (entity != null)
				{
					string guid = null;
					int vermajor = 0, verminor = 0, verrevision = 0;
					bool bVersionOk = false;

					guid = entity.app_guid;
					vermajor = entity.major;
					verminor = entity.minor;
					verrevision = entity.revision;

					bVersionOk = true;

					if(guid == null)
						bVersionOk = false;
					else if(guid.CompareTo(mg_appGUID)!=0)
						bVersionOk = false;

					if(1 != vermajor)
						bVersionOk = false;

					if(0 != verminor)
						bVersionOk = false;

					if(78 != verrevision)
						bVersionOk = false;
					

					// All three table groups are closed before the store is deleted and a new
					// version row is saved, so the delete happens only after every opened table
					// has been closed.
					if(!bVersionOk)
					{
						CloseMasterDatatables();
						CloseLayoutDatatables();
						CloseProgramDatatables();

						VersionDB.DeleteDatabase();
						createNewMasterDatabaseVersion(AndroidContext);
					}
				}
					
			}
			else
			{
				CloseMasterDatatables();
				CloseLayoutDatatables();
				CloseProgramDatatables();

				VersionDB.DeleteDatabase();
				createNewMasterDatabaseVersion(AndroidContext);
			}
		}

		/// <summary>
		/// Same flow as the master check, but the expected GUID is the fixed
		/// RADIUS360_SFA_RM_DSD_GUID rather than the layout-derived mg_appGUID, so a change of
		/// layout does not force a rebuild of the program store.
		/// </summary>
		public void checkProgramDatabaseVersion(object AndroidContext)
		{
			if (VersionProgramDB.GetCount()>0)
			{
				Models.Version entity = VersionProgramDB.GetItems()[0];
				if (entity != null)
				{
					string guid = null;
					int vermajor = 0, verminor = 0, verrevision = 0;
					bool bVersionOk = false;

					guid = entity.app_guid;
					vermajor = entity.major;
					verminor = entity.minor;
					verrevision = entity.revision;

					bVersionOk = true;

					if (guid == null)
						bVersionOk = false;
					else if (guid.CompareTo(RADIUS360_SFA_RM_DSD_GUID) != 0)
						bVersionOk = false;

					if (1 != vermajor)
						bVersionOk = false;

					if (0 != verminor)
						bVersionOk = false;

					if (78 != verrevision)
						bVersionOk = false;
					

					if(!bVersionOk)
					{

						CloseMasterDatatables();
						CloseLayoutDatatables();
						CloseProgramDatatables();

						VersionProgramDB.DeleteDatabase();
						createNewProgramDatabaseVersion(AndroidContext);
					}
				}

			}
			else
			{
				CloseMasterDatatables();
				CloseLayoutDatatables();
				CloseProgramDatatables();

				VersionProgramDB.DeleteDatabase();

				createNewProgramDatabaseVersion(AndroidContext);
			}
		}

		/// <summary>
		/// There is no GUID test here; the row must have major, minor and revision equal to 1, 1
		/// and 50. Unlike the other two checks, this one saves no version row itself: after
		/// deleting, it calls CopyLayoutDatabaseFromResources and returns false. It returns true
		/// when the row matches or when the first row is null.
		/// </summary>
		public bool checkLayoutDatabaseVersion(object AndroidContext = null)
		{
			if (VersionLayoutDB.GetCount()>0)
			{
				Models.Version entity = VersionLayoutDB.GetItems()[0];
				if (entity != null)
				{
					int vermajor = 0, verminor = 0, verrevision = 0;
					bool bVersionOk = false;

					vermajor = entity.major;
					verminor = entity.minor;
					verrevision = entity.revision;

					bVersionOk = true;

					if(1 != vermajor)
						bVersionOk = false;
					

					if(1 != verminor)
						bVersionOk = false;
					

					if(50 != verrevision)
						bVersionOk = false;
					                    

					if(!bVersionOk)
					{
						CloseMasterDatatables();
						CloseLayoutDatatables();
						CloseProgramDatatables();

						VersionLayoutDB.DeleteDatabase();

						CopyLayoutDatabaseFromResources(AndroidContext);

						return false;



					}
				}
			}
			else
			{
				CloseMasterDatatables();
				CloseLayoutDatatables();
				CloseProgramDatatables();

				VersionLayoutDB.DeleteDatabase();

				CopyLayoutDatabaseFromResources(AndroidContext);

				return false;
			}

			return true;

		}

		/// <summary>
		/// The values written here must stay equal to the constants tested in
		/// checkMasterDatabaseVersion; otherwise every start would fail the check and rebuild the
		/// store again. The GUID written is whatever mg_appGUID holds at that moment.
		/// </summary>
		public void createNewMasterDatabaseVersion(object AndroidContext)
		{
			Models.Version entity = new Models.Version();
			entity.app_guid = mg_appGUID;
			entity.major = 1;
			entity.minor = 0;
			entity.revision = 78;
			entity.ID = ""; 

			VersionDB.SaveItem(entity);
		}

		/// <summary>
		/// Writes the values checkProgramDatabaseVersion expects, with the fixed program GUID, so
		/// the next check accepts it.
		/// </summary>
		public void createNewProgramDatabaseVersion(object AndroidContext)
		{
			Models.Version entity = new Models.Version();
			entity.app_guid = RADIUS360_SFA_RM_DSD_GUID;
			entity.major = 1;
			entity.minor = 0;
			entity.revision = 78;
			entity.ID = ""; 

			VersionProgramDB.SaveItem(entity);
		}

		//
		// Helper functions
		//
		public static void CopyLayoutDatabaseFromResources(object AndroidContext = null)
		{
		}

		public static void CopyMasterDatabaseFromResources(object AndroidContext = null)
		{
		}

		public static void CopyProgramDatabaseFromResources(object AndroidContext = null)
		{
		}
	}
}
