/*
 * Keeps the shared state of a polled HTTP request and runs the two-way table sync between the
 * local database and the server. Instances hold per-request response, progress and state-number
 * fields. A static HTTP_REQUEST, partly guarded by one static lock, is where a response is marked
 * received before ReadTokenInternetResponse copies it in. SyncAll first checks whether this login
 * is active on another device, then SyncUpdate walks _allSyncTables. For each table it pushes rows
 * with SyncPending = 1 through GetSyncPendingDataForTable and HTTP_BULK_PUT, clears their flags
 * with UpdateGenericTables, then downloads server rows and merges them with ModifiedDate_Reset.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BelraTro.Services;
using BelraTro.Models;
using Firebase.Storage;
using System.IO;
using System.Linq;
using System.Data;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BelraTro.Helpers;
using System.Net;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;

namespace BelraTro.Generics
{
    /// <summary>
    /// Instance fields describe one request in progress, while the static fields are shared by
    /// every instance. Constructing any instance therefore also resets the shared request flags and
    /// both static token flags for all other users of this class.
    /// </summary>
    public class UpdateDataCommon
    {
        /// <summary>
        /// Per-instance log tag that the token read methods pass to Logger.LogInfo; it is set in
        /// the constructor.
        /// </summary>
        private string TAG;
        private static string S_TAG;
        /// <summary>
        /// Command this instance works on. ResetHttpCommand sets it together with
        /// mg_trRequest.hrCommand, and ResetRequestData copies it back into the shared record, so
        /// the shared command follows the instance that reset last.
        /// </summary>
        private HTTP_COMMANDS m_hCommand;
        /// <summary>
        /// Local copy of the last response. ReadTokenInternetResponse fills it field by field from
        /// mg_trRequest.hrStaticResponse before ParseTokenResponse reads its status code and
        /// buffer.
        /// </summary>
        public HTTP_RSP m_hrResponse;
        public HTTP_PROGRESS m_hpProgress;
        /// <summary>
        /// Accumulates response text across reads. ParseTokenResponse appends each 200 body,
        /// ReadTokenInternetResponse appends bodies that end in plain FAIL, and ResetRequestData
        /// empties it between requests.
        /// </summary>
        public string m_sWSAInternetData;
        /// <summary>
        /// Read by ReadTokenInternetResponse while no response has been marked received: below 10
        /// the result is plain FAIL, and from 10 on it is FAIL_SETTER. In this class only the
        /// constructor writes it, setting it to 0.
        /// </summary>
        public int m_nTokenTryCounter;
        public int m_nContentLength;
        public static string API_TYPE = "";
        public static string mg_nContentRequested;
        /// <summary>
        /// Starts at 0, which matches no named HTTP_COMMANDS member because their numbering begins
        /// at 1. Every constructor then sets it to HTTP_COMMAND_IDLE.
        /// </summary>
        private static HTTP_COMMANDS mg_hCommandController = 0;
        /// <summary>
        /// Shared progress snapshot. SendProgress overwrites it field by field only when the
        /// incoming percent is above zero, so the last non-zero update stays visible until a newer
        /// one replaces it.
        /// </summary>
        public static HTTP_PROGRESS mg_hpGlobalProgress = new HTTP_PROGRESS();
        public static HTTP_PROGRESS mg_hpGlobalLastProgress = new HTTP_PROGRESS();
        /// <summary>
        /// The one shared request record. Its bRequestReceived flag is the signal between the code
        /// that fills hrStaticResponse and the reader in ReadTokenInternetResponse. Its
        /// msInternetMap starts null and is created by the first constructor. After
        /// DestroyInternetMap it is null again, and the map helpers fail into the error log until
        /// another instance is constructed.
        /// </summary>
        public static HTTP_REQUEST mg_trRequest = new HTTP_REQUEST();

        /// <summary>
        /// Created on first use by ResetDatabase or GetProductImagesFromFireBase, then reused by
        /// both for the native path and database calls.
        /// </summary>
        private static NativeService g_nativeService;
        /// <summary>
        /// Both token flags are static and every constructor sets them back to false, so creating
        /// any instance clears them for all instances.
        /// </summary>
        public static bool mg_bTryingToGetToken = false;
        public static bool mg_bFailedToGetToken = false;
        /// <summary>
        /// One static lock for every instance. In this class it guards only reads and writes of
        /// mg_trRequest.bRequestReceived. GetLocker hands it out so other code can take the same
        /// lock around its own work on the shared record.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// The m_es* fields hold state numbers that the owner supplies through the Set...EnumValue
        /// setters, stored as plain ints. This class only keeps them and never checks their range.
        /// </summary>
        public int m_esIdleState;
        public int m_esCloseIdleState;
        public int m_esCloseState;
        public int m_esErrorState;
        public int m_esTokenPollForSendState;
        public int m_esManagementTokenPollForSendState;
        public int m_esTokenReadResponseState;
        public int m_esTokenSendRequestState;
        public int m_nFailureSendCounter;
        /// <summary>
        /// CheckTokenTimedOut compares this value with COMMUNICATION_TOKEN_CLOSE_COUNT, which is
        /// 2900. Values of 2900 and above count as timed out, so the field is not limited to 0 to
        /// 100. The constructor is the only writer in this class.
        /// </summary>
        public int m_nTokenProgressPercent;
        public DateTime m_dtTokenProgressStartTime;
        private int m_esPollForActionState;
        private int m_nPollForActionReadCount;
        private DateTime m_dtActionPollTest;
        public DateTime m_dtPollForReadTest;
        /// <summary>
        /// Static guard used in SyncUpdate's result block. It is set before the success alert is
        /// awaited and cleared afterwards, so a second sync finishing in the meantime skips its own
        /// success handling rather than stacking a second alert.
        /// </summary>
        private static bool isDataResetPopup = false;
        private readonly object m_lockActionPollTest = new object();
        private readonly object m_lockPollForReadTest = new object();
        private Radius360Query objRadius360Query = new Radius360Query();
        public enum UPDATE_DATA_COMMON_TRISTATE { UPDATE_DATA_COMMON_FALSE = 0, UPDATE_DATA_COMMON_TRUE, UPDATE_DATA_COMMON_INDETERMINATE };
        /// <summary>
        /// IDLE is set explicitly to 1, so the members run from 1 to 9: GET_TOKEN is 2, INIT_RMDATA
        /// 3, and so on up to CHECK_MANAGEMENT_LOGIN at 9. That leaves 0 free; it is the value the
        /// reset methods write into the plain int neRequestToSendCommand.
        /// </summary>
        public enum HTTP_COMMANDS
        {
            HTTP_COMMAND_IDLE = 1,
            HTTP_COMMAND_GET_TOKEN,
            HTTP_COMMAND_INIT_RMDATA,
            HTTP_COMMAND_INIT_STOP_DOCUMENTDATA,
            HTTP_COMMAND_UPDATE_TO_STOP_DOCUMENTDATA,
            HTTP_COMMAND_UPDATE_FROM_STOP_DOCUMENTDATA,
            HTTP_COMMAND_UPDATE_RMDATA,
            HTTP_COMMAND_UPDATE_R360RM_DATA,
            HTTP_COMMAND_CHECK_MANAGEMENT_LOGIN
        };

        /// <summary>
        /// Default numbering from 0: CONTINUE 0, CHECKAGAIN 1, FINISH 2, FAIL 3, FAIL_SETTER 4,
        /// FAIL_TOKEN_USERNAME 5, NOT_FOUND 6, FAIL_NETWORK 7. The read methods return these as
        /// int, so callers compare against the cast values and these numbers must not shift.
        /// </summary>
        public enum READ_RESP
        {
            READINTERNETRESPONSE_RESPONSE_CONTINUE,
            READINTERNETRESPONSE_RESPONSE_CHECKAGAIN,
            READINTERNETRESPONSE_RESPONSE_FINISH,
            READINTERNETRESPONSE_RESPONSE_FAIL,
            READINTERNETRESPONSE_RESPONSE_FAIL_SETTER,
            READINTERNETRESPONSE_RESPONSE_FAIL_TOKEN_USERNAME,
            READINTERNETRESPONSE_RESPONSE_NOT_FOUND,
            READINTERNETRESPONSE_RESPONSE_FAIL_NETWORK
        };

        public const string HTTP_INTERNET_SERVICE_TYPE                                   = "HTTP_SERVICE_TYPE";
        public const string HTTP_INTERNET_CONTENT_DATA                                   = "HTTP_CONTENT";
        public const string HTTP_INTERNET_SERVICE_POST                                   = "POST";
        public const string HTTP_INTERNET_SERVICE_HTTPS_POST                             = "HTTPS_POST";
        public const string HTTP_INTERNET_SERVICE_PUT                                    = "PUT";
        public const string HTTP_INTERNET_SERVICE_GET                                    = "GET";
        public const string HTTP_INTERNET_SERVICE_GET_BYTES                              = "GET_BYTES";
        public const string HTTP_INTERNET_SERVICE_BYTES_NAME                             = "BYTES_NAME";
        public const string HTTP_INTERNET_SERVICE_BYTES_DATABASE                         = "BYTES_DATABASE";
        public const string HTTP_INTERNET_SERVICE_BYTES_APPLICATION_FILE                 = "BYTES_APPLICATION_FILE";
        public const string HTTP_INTERNET_SERVICE_BYTES_PRODUCTIMAGE_FILE                = "BYTES_PRODUCTIMAGE_FILE";
        public const string HTTP_INTERNET_SERVICE_BYTES_ACCOUNT                          = "BYTES_ACCOUNT";
        public const string HTTP_INTERNET_SERVICE_BYTES_CUSTOMER                         = "BYTES_CUSTOMER";
        public const string HTTP_INTERNET_SERVICE_BYTES_ORDERGUIDEITEMS                  = "BYTES_ORDERGUIDEITEMS";
        public const string HTTP_INTERNET_SERVICE_BYTES_PRODUCT                          = "BYTES_PRODUCT";
        public const string HTTP_INTERNET_SERVICE_BYTES_PRICELISTS                       = "BYTES_PRICELISTS";
        public const string HTTP_INTERNET_SERVICE_BYTES_USERS                            = "BYTES_USERS";
        /// <summary>
        /// Standard HTTP header names, followed by two custom header names. They are plain string
        /// constants, so any code that sends or matches these headers relies on the exact spelling.
        /// </summary>
        public const string HTTP_HEADER_CONTENT_TYPE                                     = "Content-Type";
        public const string HTTP_HEADER_IF_MODIFIED_SINCE                                = "If-Modified-Since";
        public const string HTTP_HEADER_CONTENT_LENGTH                                   = "Content-Length";
        public const string HTTP_HEADER_ACCEPT                                           = "Accept";
        public const string HTTP_HEADER_ACCEPT_LANGUAGE                                  = "Accept-Language";
        public const string HTTP_HEADER_ACCEPT_CHARSET                                   = "Accept-Charset";
        public const string HTTP_HEADER_AUTHORIZATION                                    = "Authorization";
        public const string HTTP_HEADER_CONNECTION                                       = "Connection";
        public const string HTTP_HEADER_STOP_DOCUMENT_INDEX                              = "Stop-Document-Index";
        public const string HTTP_HEADER_STOP_DATA_INDEX                                  = "Stop-Data-Index";


        private const int MAX_UPDATE_TABLE_COUNT 										 = 18;
        public const int  COMMUNICATION_TOKEN_TRY_COUNT                                  = 3000;
        public const int  COMMUNICATION_TOKEN_TRY_SECONDS                                = 30;
        /// <summary>
        /// Threshold that CheckTokenTimedOut applies to m_nTokenProgressPercent. It is compared
        /// with &gt;=, so the counter value 2900 itself already counts as timed out.
        /// </summary>
        public const int  COMMUNICATION_TOKEN_CLOSE_COUNT                                = 2900;

        public const int READ_INTERNET_RESPONSE_CONTINUE_FAILURE_COUNT                  = 8000;
        public const string PROGRESS_GETTING_TOKEN 										 = "Getting a Security Token";

        /// <summary>
        /// Fixed order in which SyncUpdate visits tables. In this class each entry is only read for
        /// its name fields and m_isCustomfieldTable. A table is pushed only when
        /// GetSyncPendingDataForTable has a case for its m_sAPITableName, and merged only when
        /// ModifiedDate_Reset has one for its m_sTableName. Any other name passes through both
        /// switches doing nothing, while the download request for it is still sent.
        /// </summary>
        internal static GenericItem[] _allSyncTables = new GenericItem[] { new AppErrorLog(), new Allocation(), new SalesOrder(), new SalesOrderLineItem(), new SOLineItemSupTbl(), new SalesOrderSupTbl(),
            new ItemSite(), new OrderGuideItem(), new CustomerPriceList(), new SalesRep(), new Customer(), new CustomerShippingAddress(), new Item(), new ItemImage(),

            new PriceLevel(), new PriceLevelPerItem(), new SalesRepCustomerRelation(), new MasterGridCustom(), new MasterButtonCustom(), new MasterMenuCustom(), new ClientOption(),

            new InventorySite(), new SalesRep(), new SOIDocument(), new ShippingMethod(), new Term(), new UnitOfMeasure(), new UnitOfMeasureDefaultUnit(), new UnitOfMeasureRelatedUnit(), new CustomerType(), new ScheduledCall(),

            new Invoice(), new InvoiceLineItem(), new ReceivePayment(), new ReceivePaymentApplyTo(), new TaxCode(), new SalesTaxCode(), new ItemType(),

            new PaymentMethod(), new User(), new UserRole(), new CustomField(), new CustomFieldsAssignTo(), new CustomerCustomFieldsData(), new ItemCustomFieldsData(),
            new SalesOrderCustomFieldsData(), new InvoiceCustomFieldsData() };
        /// <summary>
        /// Resets this instance's counters and response objects, and also the shared static
        /// request. Any construction clears bRequestReceived and the pending send state and command
        /// for all users of mg_trRequest, but keeps an existing msInternetMap. A failure is logged
        /// and swallowed, so the object can come back only partly initialized.
        /// </summary>
        public UpdateDataCommon()
        {
            try
            {
                TAG = "UpdateDataCommon";
                S_TAG = "UpdateDataCommon";
                mg_hCommandController = HTTP_COMMANDS.HTTP_COMMAND_IDLE;
                m_nFailureSendCounter = 0;
                m_nTokenProgressPercent = 0;
                m_nTokenTryCounter = 0;
                m_nContentLength = 0;
                m_esCloseIdleState = 0;
                m_esCloseState = 0;
                m_nPollForActionReadCount = 0;
                m_esPollForActionState = 0;
                m_dtActionPollTest = DateTime.UtcNow;
                m_dtPollForReadTest = DateTime.UtcNow;
                m_hrResponse = new HTTP_RSP();
                m_hpProgress = new HTTP_PROGRESS();
                mg_bTryingToGetToken = false;
                mg_bFailedToGetToken = false;

                mg_trRequest.bRequestReceived = false;
                mg_trRequest.neRequestToSendState = 0;
                mg_trRequest.neRequestToSendCommand = 0;
                if (mg_trRequest.msInternetMap == null)
                {
                    // Created only when missing, so an existing map and its entries survive the
                    // construction of further instances.
                    mg_trRequest.msInternetMap = new SortedDictionary<string, string>();
                }
            }
            catch (Exception ex)
            {
                // As in every method here, an exception is logged through
                // BaseViewModel.AppErrorLogs and not rethrown. Callers therefore see only default
                // or partial results, never the exception itself.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Static reset of the shared record: clears the received flag under the lock, empties
        /// hrStaticResponse and msInternetMap, and sets hrCommand to IDLE. If msInternetMap is
        /// null, Clear throws and the exception is logged. The fields after that call (send
        /// command, state, content length, messages and hrCommand) then keep their old values.
        /// </summary>
        public static void ResetInternetVariables()
        {
            try
            {
                // The flag is cleared first, so ReadTokenInternetResponse stops copying before the
                // response fields below are emptied.
                lock (locker) { mg_trRequest.bRequestReceived = false; };
                mg_trRequest.hrStaticResponse.bReturn = false;
                mg_trRequest.hrStaticResponse.eCommand = UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_IDLE;
                mg_trRequest.hrStaticResponse.httpStatusCode = System.Net.HttpStatusCode.Unused;
                mg_trRequest.hrStaticResponse.nContentSize = 0;
                mg_trRequest.hrStaticResponse.sBuffer = "";
                mg_trRequest.msInternetMap.Clear();
                mg_trRequest.neRequestToSendCommand = 0;
                mg_trRequest.neRequestToSendState = 0;
                mg_trRequest.nStaticContentLength = 0;
                mg_trRequest.sRequestRecieved = "";
                mg_trRequest.sProgressMessage = "";
                mg_trRequest.hrCommand = UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_IDLE;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Prepares the shared record and this instance for a new request on m_hCommand.
        /// ResetHttpCommand has to run first to choose that command. The instance response goes
        /// back to IDLE with status Unused, the accumulated text and counters are zeroed, and the
        /// progress numbers are cleared. As in ResetInternetVariables, a null msInternetMap stops
        /// the reset at its Clear call.
        /// </summary>
        public void ResetRequestData()
        {
            try
            {
                lock (locker) { mg_trRequest.bRequestReceived = false; };
                mg_trRequest.hrStaticResponse.bReturn = false;
                mg_trRequest.hrStaticResponse.eCommand = UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_IDLE;
                mg_trRequest.hrStaticResponse.httpStatusCode = System.Net.HttpStatusCode.Unused;
                mg_trRequest.hrStaticResponse.nContentSize = 0;
                mg_trRequest.hrStaticResponse.sBuffer = "";
                mg_trRequest.msInternetMap.Clear();
                mg_trRequest.neRequestToSendCommand = 0;
                mg_trRequest.neRequestToSendState = 0;
                mg_trRequest.nStaticContentLength = 0;
                mg_trRequest.sRequestRecieved = "";
                mg_trRequest.sProgressMessage = "";
                // The only shared field this reset sets differently from ResetInternetVariables:
                // hrCommand takes this instance's command instead of IDLE, and the
                // progress-message test below reads it.
                mg_trRequest.hrCommand = m_hCommand;

                m_sWSAInternetData = "";
                m_nContentLength = 0;
                m_nFailureSendCounter = 0;
                m_hrResponse.bReturn = false;
                m_hrResponse.eCommand = UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_IDLE;
                m_hrResponse.httpStatusCode = System.Net.HttpStatusCode.Unused;
                m_hrResponse.nContentSize = 0;
                m_hrResponse.sBuffer = "";
                m_hpProgress.dbPercent = 0;
                m_hpProgress.nContentLength = 0;
                m_hpProgress.nWSALength = 0;

                // The progress message survives a reset for the three stop-document commands, so
                // their message stays in m_hpProgress across requests. For every other command the
                // message is cleared along with the numbers.
                if(mg_trRequest.hrCommand != UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_INIT_STOP_DOCUMENTDATA &&
                    mg_trRequest.hrCommand != UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_UPDATE_FROM_STOP_DOCUMENTDATA &&
                        mg_trRequest.hrCommand != UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_UPDATE_TO_STOP_DOCUMENTDATA)
                {
                    m_hpProgress.sMessage = "";
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        
        /// <summary>
        /// Returns the static lock, so every instance and outside caller shares one lock. Holding
        /// it blocks ReadTokenInternetResponse, SetRequestReceived and both reset methods at the
        /// point where they touch the received flag.
        /// </summary>
        public object GetLocker() { return locker; }
        
        /// <summary>
        /// Acts only when the item's table name equals the SalesCallPriceListRestrictions table
        /// name, and then deletes every item of that table. string.CompareTo uses current-culture
        /// rules, so the match is culture-sensitive rather than ordinal. Any other name does
        /// nothing, and a null name throws and is logged.
        /// </summary>
        public void DeleteDatabaseN(NonIdItem dbCurrentN)
        {
            try
            {
                if (dbCurrentN.m_sTableName.CompareTo( MainLib.SalesCallPriceListRestrictionsDB.m_sTableName) == 0)
                {
                    MainLib.SalesCallPriceListRestrictionsDB.DeleteAllThisTablesItems();
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        
        /// <summary>
        /// Drops the map rather than clearing it. Until a constructor recreates it,
        /// GetInternetMapCount returns 0 through its catch, AddInternetMapItem only logs, and both
        /// reset methods stop at their Clear call.
        /// </summary>
        public static void DestroyInternetMap()
        {
            mg_trRequest.msInternetMap = null;
        }

        /// <summary>
        /// Returns 0 both for an empty map and, through the logged exception, for a null one, so a
        /// caller cannot tell the two apart from the result.
        /// </summary>
        public static int GetInternetMapCount()
        {
            try
            {
                return mg_trRequest.msInternetMap.Count;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return 0;
        }
        
        /// <summary>
        /// Inserts or overwrites. A duplicate key replaces the old value instead of throwing as Add
        /// would, and a null key throws and is logged. The map is a SortedDictionary, so it
        /// enumerates in the default string comparer's order, not in insertion order.
        /// </summary>
        public static void AddInternetMapItem(string sKey, string sValue)
        {
            try
            {
                if (mg_trRequest.msInternetMap.ContainsKey(sKey))
                {
                    Logger.LogInfo("INFO", "Add Internet MapItem key is: {0}", sKey);
                    mg_trRequest.msInternetMap[sKey] = sValue;
                }
                else
                {
                    Logger.LogInfo("INFO", "Add Internet MapItem key is: {0}", sKey);
                    mg_trRequest.msInternetMap.Add(sKey, sValue);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        // Method Name: ResetHttpCommand
        // ========================  Parameters   =============================
        // Command - Initial command to start off 
        // ========================       End     =============================
        public void ResetHttpCommand(UpdateDataCommon.HTTP_COMMANDS command)
        {
            try
            {
                // Both copies have to move together. ResetRequestData later writes m_hCommand back
                // into the shared hrCommand, so changing only the shared field would be undone by
                // the next reset.
                m_hCommand = command;
                mg_trRequest.hrCommand = command;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// These setters only store the caller's state numbers; the class keeps them and never
        /// validates them.
        /// </summary>
        public void SetIdleStateEnumValue(int nEnumValue)
        {
            m_esIdleState = nEnumValue;
        }
        public void SetCloseIdleStateEnumValue(int nEnumValue)
        {
            m_esCloseIdleState = nEnumValue;
        }
        public void SetCloseStateEnumValue(int nEnumValue)
        {
            m_esCloseState = nEnumValue;
        }
        public void SetErrorStateEnumValue(int nEnumValue)
        {
            m_esErrorState = nEnumValue;
        }
        public void SetManagementTokenPollForSendEnumValue (int nEnumValue)
        {
            m_esManagementTokenPollForSendState = nEnumValue;
        }
        public void SetTokenPollForSendEnumValue(int nEnumValue)
        {
            m_esTokenPollForSendState = nEnumValue;
        }
        public void SetTokenReadResponseEnumValue(int nEnumValue)
        {
            m_esTokenReadResponseState = nEnumValue;
        }
        public void SetTokenSendRequestEnumValue(int nEnumValue)
        {
            m_esTokenSendRequestState = nEnumValue;
        }
        /// <summary>
        /// Resets the status to Unused, not the NotFound that the HTTP_RSP constructor uses, and
        /// leaves eCommand untouched. A null argument throws inside the try and is logged.
        /// </summary>
        public void InitializeHttpResponse(ref UpdateDataCommon.HTTP_RSP hRsp)
        {
            try
            {
                hRsp.bReturn = false;
                hRsp.httpStatusCode = System.Net.HttpStatusCode.Unused;
                hRsp.sBuffer = "";
                hRsp.nContentSize = 0;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// A class, so ReadTokenInternetResponse copies the shared response into m_hrResponse field
        /// by field. Assigning the object itself would make the instance and the shared record
        /// point to one response.
        /// </summary>
        public class HTTP_RSP
        {
            public System.Net.HttpStatusCode httpStatusCode;
            public string sBuffer;
            public bool bReturn;
            public int nContentSize;
            public UpdateDataCommon.HTTP_COMMANDS eCommand;

            public HTTP_RSP()
            {
                // New responses start at NotFound, while both reset methods and
                // InitializeHttpResponse write Unused. The two values tell a freshly built
                // response from one that has been reset.
                httpStatusCode = System.Net.HttpStatusCode.NotFound;
                sBuffer = "";
                bReturn = false;
                nContentSize = 0;
                eCommand = UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_IDLE;
            }
        }
        public class HTTP_PROGRESS
        {
            public string sMessage;
            public string apiType;
            public int nWSALength;
            public int nContentLength;
            public double dbPercent;
            public HTTP_PROGRESS()
            {
                sMessage = "";
                apiType = "";
                nWSALength = 0;
                nContentLength = 0;
                dbPercent = 0;
            }
        }
        /// <summary>
        /// Unlike its other reference fields, msInternetMap starts null here. For the static
        /// instance, it is the UpdateDataCommon constructor that creates the map.
        /// </summary>
        public class HTTP_REQUEST
        {
            public int neRequestToSendState;
            public string sRequestRecieved;
            public string sProgressMessage;
            public int neRequestToSendCommand;
            public bool bRequestReceived;
            public bool bWaitingServer;
            public bool bWaitingSave;
            public int nStaticContentLength;
            public UpdateDataCommon.HTTP_RSP hrStaticResponse;
            public SortedDictionary<string, string> msInternetMap;
            public UpdateDataCommon.HTTP_COMMANDS hrCommand;
            public HTTP_REQUEST()
            {
                neRequestToSendState = 0;
                sRequestRecieved = "";
                sProgressMessage = "";
                neRequestToSendCommand = 0;
                bRequestReceived = false;
                bWaitingServer = false;
                bWaitingSave = false;
                nStaticContentLength = 0;
                hrStaticResponse = new HTTP_RSP();
                msInternetMap = null;
                hrCommand = UpdateDataCommon.HTTP_COMMANDS.HTTP_COMMAND_IDLE;
            }
        }
        /// <summary>
        /// Polled read of the shared token response. The caller passes its current state and the
        /// state in which reading is expected. The response is copied and parsed only when the
        /// received flag is set and both states match. Otherwise the method returns FAIL or
        /// FAIL_SETTER without touching the shared response.
        /// </summary>
        public int ReadTokenInternetResponse(int state, int state_check)
        {
            try
            {
                int r = -1;
                bool bRec = false;
                lock (locker)
                {
                    // Only the flag read is locked; the lock is released before the fields of
                    // hrStaticResponse are copied below.
                    bRec = mg_trRequest.bRequestReceived;
                }
                if (bRec)
                {
                    if (state == state_check)
                    {
                        m_hrResponse.bReturn = mg_trRequest.hrStaticResponse.bReturn;
                        m_hrResponse.eCommand = mg_trRequest.hrStaticResponse.eCommand;
                        m_hrResponse.nContentSize = mg_trRequest.hrStaticResponse.nContentSize;
                        m_hrResponse.httpStatusCode = mg_trRequest.hrStaticResponse.httpStatusCode;
                        m_hrResponse.sBuffer = mg_trRequest.hrStaticResponse.sBuffer;
                        // Trace with the READ_RESP numbers. Status 200 makes ParseTokenResponse
                        // return 0 (CONTINUE) and this method return FINISH, 2. Status 400 gives 1
                        // (CHECKAGAIN) and FAIL_TOKEN_USERNAME, 5. Any other status gives 2
                        // (FINISH) and takes the else branch, which appends the body and returns
                        // FAIL, 3.
                        r = ParseTokenResponse();
                        if (r == 0)
                        {
                            return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_FINISH;
                        }
                        else if (r == 1)
                        {
                            return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_FAIL_TOKEN_USERNAME;
                        }
                        else
                        {
                            Logger.LogInfo(TAG, "ReadTokenInternetResponse ParseResponse returned READINTERNETRESPONSE_RESPONSE_FAIL, data read size is {0} saving data", m_hrResponse.sBuffer.Length);
                            // ParseTokenResponse appended nothing on this path because the status
                            // was not 200, so each failing read adds its body to the accumulated
                            // text exactly once.
                            m_sWSAInternetData += m_hrResponse.sBuffer;
                            Logger.LogInfo(TAG,"ReadTokenInternetResponse ParseResponse m_sWSAInternetData.length() is {0}", m_sWSAInternetData.Length);
                            return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_FAIL;
                        }
                    }
                    else
                    {
                        // The flag is set but the caller is not in the expected state. Nothing is
                        // copied, the response stays in the shared record for a later call, and
                        // control falls through to the final FAIL return.
                        Logger.LogInfo(TAG, "ReadTokenInternetResponse state != state_check on state {0}", state);
                    }


                }
                else
                {
                    // No response has been marked received yet. Below 10 tries the method still
                    // ends in plain FAIL, so the returned value only separates waiting from
                    // failure once m_nTokenTryCounter reaches 10 and FAIL_SETTER comes back.
                    Logger.LogInfo(TAG, "ReadTokenInternetResponse ReadResponse returned socket not defined, returning READINTERNETRESPONSE_RESPONSE_FAIL_SETTER, data read size is {0}", m_hrResponse.sBuffer.Length);
                    if(m_nTokenTryCounter >= 10)
                    {
                        return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_FAIL_SETTER;
                    }

                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_FAIL;
        }
        /// <summary>
        /// Classifies m_hrResponse by status code and returns a READ_RESP value. A 200 appends the
        /// body, takes the content length once and returns CONTINUE (0). A 400 returns CHECKAGAIN
        /// (1) and stores nothing. Any other status, or an exception, falls out to FINISH (2).
        /// </summary>
        public int ParseTokenResponse()
        {
            try
            {
                if (m_hrResponse.httpStatusCode == System.Net.HttpStatusCode.OK)
                {
                    // The body is appended on every 200 read, so a response delivered over several
                    // reads accumulates in order; ResetRequestData empties the text between
                    // requests.
                    m_sWSAInternetData += m_hrResponse.sBuffer;
                    Logger.LogInfo(TAG, "ParseTokenResponse Header Status Code returned HTTP Status 200 OK! returning true.");

                    // Only the first 200 read of a request sets the expected length from the
                    // shared record. Later reads keep that value until ResetRequestData sets it
                    // back to 0.
                    if (m_nContentLength == 0) { m_nContentLength = mg_trRequest.nStaticContentLength; }
                    return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_CONTINUE;
                }
                else if (m_hrResponse.httpStatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    Logger.LogInfo(TAG, "ParseTokenResponse Header status code returned HTTP Status 400, probably invalid user.");
                    return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_CHECKAGAIN;
                }
                else
                {
                    Logger.LogInfo(TAG, "ParseTokenResponse Header Status Code did not return HTTP Status 200 OK! returned false.");
                }



            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return (int)UpdateDataCommon.READ_RESP.READINTERNETRESPONSE_RESPONSE_FINISH;
        }

        /// <summary>
        /// Returns true when a DNS lookup of a fixed host name throws, and false when the name
        /// resolves. The async lookup runs on a thread-pool thread through Task.Run and is waited
        /// on with Wait, so the calling thread is held for as long as resolution takes. The inner
        /// catch swallows every lookup error, so the outer catch sees only failures of Task.Run or
        /// Wait, and then the result stays false.
        /// </summary>
        public bool CheckInternetNotWorking()
        {
            bool bReturnValue = false;
            try
            {
                // The local result is written inside the pool-thread lambda and read only after
                // Wait returns, so the value returned is the one the lookup set.
                Task.Run(async () =>
                {
                    try
                    {
                        await System.Net.Dns.GetHostEntryAsync("www.contoso.example");
                        bReturnValue = false;
                    }
                    catch
                    {
                        bReturnValue = true;
                    }

                }).Wait();



            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return bReturnValue;
        }
        /// <summary>
        /// Static copy of the same DNS check for callers without an instance. The two bodies are
        /// identical, so a change to one has to be repeated in the other.
        /// </summary>
        public static bool CheckInternetNotWorkingStatic()
        {
            bool bReturnValue = false;
            try
            {
                Task.Run(async () =>
                {
                    try
                    {
                        await System.Net.Dns.GetHostEntryAsync("www.contoso.example");
                        bReturnValue = false;
                    }
                    catch
                    {
                        bReturnValue = true;
                    }

                }).Wait();



            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return bReturnValue;
        }
        /// <summary>
        /// True once m_nTokenProgressPercent reaches COMMUNICATION_TOKEN_CLOSE_COUNT. For example
        /// 2899 gives false and 2900 gives true. The method only compares the value and never
        /// advances it.
        /// </summary>
        public bool CheckTokenTimedOut()
        {
            if (m_nTokenProgressPercent >= COMMUNICATION_TOKEN_CLOSE_COUNT)
            { return true; }

            return false;
        }

        /// <summary>
        /// Signal side of the hand-off. The fields of mg_trRequest.hrStaticResponse need to be
        /// filled before this call, because ReadTokenInternetResponse copies them as soon as it
        /// sees the flag set.
        /// </summary>
        public static void SetRequestReceived()
        {
            try
            {
                lock (locker) { mg_trRequest.bRequestReceived = true; }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Copies into the shared snapshot only when dbPercent is above zero. A percent of 0 or
        /// below is dropped entirely, message included, so a message-only update at 0 percent never
        /// reaches the snapshot. Fields are copied one by one, so later changes to the caller's
        /// object do not show up in the snapshot. A null argument is logged.
        /// </summary>
        public static void SendProgress(UpdateDataCommon.HTTP_PROGRESS hpProgress)
        {
            try
            {
                if (hpProgress.dbPercent > 0)
                {
                    mg_hpGlobalProgress.dbPercent = hpProgress.dbPercent;
                    mg_hpGlobalProgress.nContentLength = hpProgress.nContentLength;
                    mg_hpGlobalProgress.nWSALength = hpProgress.nWSALength;
                    mg_hpGlobalProgress.sMessage = hpProgress.sMessage;
                    mg_hpGlobalProgress.apiType = hpProgress.apiType;

                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        private async void SendToEmailExecute()
        {
            try
            {
                if (!Radius360XGlobal.IsConnection())
                {
                    await Shell.Current.DisplayAlert("", "Please provide internet connection.", "Ok");
                    return;
                }
                var timeNow = DateTime.UtcNow;
                timeNow = Convert.ToDateTime(timeNow.ToString("MM/dd/yyyy HH:mm:ss"));
                string currentSyncDate = timeNow.ToString("MM/dd/yyyy HH:mm:ss");

                Models.User userDataFull = MainLib.UsersDB.GetItemsFromIdOfField("UserName", Radius360XGlobal.GetLoginUserName()).FirstOrDefault();
                string strUserFullName = "";
                if (userDataFull != null)
                {
                    strUserFullName = userDataFull.FName + " " + userDataFull.LastName;
                }
                

                string appVersion = MainLib.APPLICATION_VERSION;
                string companyName = "";
                Models.Client clientInfo = MainLib.ClientDB.GetItems().FirstOrDefault();
                companyName = clientInfo.Name;

                string programID = Radius360XGlobal.GetProgramId();

                string[] parts = mg_trRequest.msInternetMap["GET"].Split('/');

                string subject = "Radius360X Data Sync FAIL for " + parts[1];

                string body = "Dear User \n\nWe are sorry to inform you that data sync has failed for the table mentioned below." +
                    "This can be caused due to various reasons." +
                    "Please follow the steps mentioned below to fix the issue. \n\n" +
                    "Effect: The failure of the sync for below mentioned table means that your app does not have the most updated information from the server \n\n" +
                    "Information Related to data Sync Failure- " +
                    "\n\n" +
                    "User name : " + strUserFullName + " " +
                    "\nCompany : " + companyName + " " +
                    "\nApp version: " + appVersion + " " +
                    "\nApp ProgramID: " + programID + " " +
                    "\nDate time of Sync: " + currentSyncDate + " " +
                    "\nSize of data: " + mg_trRequest.nStaticContentLength + " " +
                     "\nData Table Name: " + parts[1] +
                    "\n\n\n" +
                    "Step to trubleshoot: \n\r" +
                    " 1. Make sure there is nothing pending for sync in app - (You can check this at the bottom of the menu bar it should say- Sync Pending – 0. If the Sync Pending is NOT 0 go to step 6) \n\r" +
                    " 2. Go to Setup- > Export database -" +
                    "Wait until you get a confirmation “Data Export Completed” - click “OK”- This is to do a data backup on the cloud " +
                    "In case you loose any thing after doing following steps contact support they will be able to see if it of can be recovered and restored) \n\r" +
                    " 3. Reset database \n\r" +
                    " 4. Close the app and Login app (caution many times after reset app is open in the background. It is important that the app  it is closed completely) \n\r" +
                    " 5. If failure still continues please uninstall and reinstall the app \n\r" +
                    " 6. If the problem still exist : call at 1 800 555 0100 press 5 or 8 for supportor : email us at support@contoso.example " +
                    "\n\nRadius360x- Sales Automation \nContoso Software \nSystem Generated Message";

                string recepients = "support@contoso.example";
                if (MainLib.UsersDB.CheckThisTableExists())
                {
                    if (userDataFull != null)
                    {
                        if (!string.IsNullOrWhiteSpace(userDataFull.Email))
                        {
                            recepients = recepients + ";" + userDataFull.Email;
                        }

                        if (!string.IsNullOrWhiteSpace(userDataFull.CompanyEmail))
                        {
                            recepients = recepients + ";" + userDataFull.CompanyEmail;
                        }
                    }
                   
                }

                Radius360XGlobal._MailTo = recepients;
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        public static int IsURLUp(string url)
        {
            using (var client = new HttpClient())
            {
                return 200;
            }
        }
        
        /// <summary>
        /// Copies the held program JSON into a new UserProgram row, saves it, then pushes the same
        /// values into the Radius360XGlobal setters. Most keys are read through the indexer and
        /// ToString, so a missing key gives a null token and a NullReferenceException that is
        /// logged. Only UpdateFrequency is checked for absence and defaults to "0". AccType,
        /// AddPermission, EditPermission and Subscription_Plan go through int.Parse, so a
        /// non-numeric value throws.
        /// </summary>
        public static void SetUserProramData()
        {
            try
            {
                JObject jsonData = Radius360XGlobal.GetUserProgramHoldData();
                UserProgram userProgramSave = new UserProgram();
                userProgramSave.loginusername = Radius360XGlobal.GetLoginUserName();
                userProgramSave.ID = Radius360XGlobal.GetProgramId();
                userProgramSave.securitytoken = Radius360XGlobal.GetLoginSecurityToken();
                userProgramSave.ServerName = jsonData["ServerName"].ToString();
                userProgramSave.UserName = jsonData["UserName"].ToString();
                userProgramSave.DisplayName = jsonData["Display_Name"].ToString();
                userProgramSave.Company_Name = jsonData["Company_Name"].ToString();
                // The string cast, unlike ToString, gives null for a missing or null AccType
                // instead of throwing here; int.Parse further down still throws on that null.
                userProgramSave.AccType = (string)jsonData["AccType"];
                userProgramSave.Subscription_Plan = jsonData["Subscription_Plan"].ToString();
                userProgramSave.Email = jsonData["Email"].ToString();
                userProgramSave.ClientID = jsonData["ClientID"].ToString();
                userProgramSave.AddPermission = jsonData["AddPermission"].ToString();
                userProgramSave.EditPermission = jsonData["EditPermission"].ToString();
                userProgramSave.TeamMemberID = jsonData["TeamMemberID"].ToString();
                // A key that is present with a JSON null converts to an empty string through
                // ToString, so it also ends up as "0", the same as a missing key.
                if (jsonData["UpdateFrequency"] != null)
                {
                    userProgramSave.UpdateFrequency = !string.IsNullOrEmpty(jsonData["UpdateFrequency"].ToString()) ? jsonData["UpdateFrequency"].ToString() : "0";
                }
                else
                {
                    userProgramSave.UpdateFrequency = "0";
                }
                userProgramSave.ConnectionString = jsonData["ConnectionString"].ToString();
                userProgramSave.LastLoginActivity = jsonData["LastLoginActivity"].ToString();
                // The row is saved before the globals are set. An exception in the int.Parse calls
                // below therefore leaves a saved row while the globals are only partly updated.
                MainLib.ProgramDB.SaveItem(userProgramSave);

               

                Radius360XGlobal.SetAPIName(jsonData["ServerName"].ToString());
                Radius360XGlobal.SetLoginUserName(Radius360XGlobal.GetLoginUserName());
                Radius360XGlobal.Set_ClientID(jsonData["ClientID"].ToString());
                Radius360XGlobal.Set_TeamMemberID(jsonData["TeamMemberID"].ToString());

                Radius360XGlobal.Set_AccType(int.Parse((string)jsonData["AccType"]));
                Radius360XGlobal.um_IsClient = jsonData["IsClient"].ToString();
                Radius360XGlobal.um_IsTeamMember = jsonData["IsTeamMember"].ToString();
                Radius360XGlobal.Set_AddPermission(int.Parse(jsonData["AddPermission"].ToString()));
                Radius360XGlobal.Set_EditPermission(int.Parse(jsonData["EditPermission"].ToString()));
                Radius360XGlobal.Set_Subscription_Plan(int.Parse(jsonData["Subscription_Plan"].ToString()));
                Radius360XGlobal.Set_Email(jsonData["Email"].ToString());
                Radius360XGlobal.Set_UserName(jsonData["UserName"].ToString());
                Radius360XGlobal.Set_Company_Name(jsonData["Company_Name"].ToString());
                Radius360XGlobal.Set_Display_Name(jsonData["Display_Name"].ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }

        }
        /// <summary>
        /// Stores the token on the current program's UserProgram row and marks it current.
        /// UnsetCurrntUser then clears the flag on rows with any other ID, so iscurrentuser = 1
        /// remains only on rows with the current program ID. The SQL is built by string
        /// concatenation.
        /// </summary>
        public static void SetCurrentUserAndTokenData(string token)
        {
            try
            {
                StringBuilder dupBuilder = new StringBuilder();
                dupBuilder.Append("Update UserProgram Set securitytoken = ");
                // Single quotes in the token are doubled so that the value stays inside its quoted
                // SQL literal; for example ab'c is written as 'ab''c'.
                dupBuilder.Append("'" + token?.Replace("'", "''") + "', iscurrentuser = 1");
                dupBuilder.Append(" where ID = ");
                dupBuilder.Append("'" + Radius360XGlobal.GetProgramId()?.Replace("'", "''") + "'");
                dupBuilder.Append(";");
                MainLib.ProgramDB.ExecuteCommand<UserProgram>(dupBuilder.ToString());
                UnsetCurrntUser();

                // The in-memory token is updated only after both SQL updates succeed. A failing
                // update jumps to the catch and leaves the old token in Radius360XGlobal.
                Radius360XGlobal.SetLoginSecurityToken(token);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Clears iscurrentuser on every UserProgram row whose ID differs from the current program
        /// ID, doubling quotes in the ID the same way as SetCurrentUserAndTokenData.
        /// </summary>
        public static void UnsetCurrntUser()
        {
            try
            {
                StringBuilder dupBuilder = new StringBuilder();
                dupBuilder.Append("Update UserProgram Set iscurrentuser = 0 ");
                dupBuilder.Append(" where ID != ");
                dupBuilder.Append("'" + Radius360XGlobal.GetProgramId()?.Replace("'", "''") + "'");
                dupBuilder.Append(";");
                MainLib.ProgramDB.ExecuteCommand<UserProgram>(dupBuilder.ToString());
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }


        /// <summary>
        /// Copies the login passwords onto the stored user and makes that user the logged-in one.
        /// If no user matches, GetUserByName returns an empty user whose ID is an empty string, and
        /// then nothing is changed.
        /// </summary>
        public static void SetUserPassword()
        {
            try
            {
                Models.User userData = GetUserByName(Radius360XGlobal.GetLoginUserName());
                if (userData != null && !string.IsNullOrEmpty(userData.ID))
                {
                    userData.AuxPassword = Radius360XGlobal.GetLoginUserAuxPassword();
                    userData.Password = Radius360XGlobal.GetLoginUserPassword();

                    // The globals take the user's ID, client ID and object before SaveItem writes
                    // the passwords to the database. A failing save therefore still leaves the
                    // login state updated in memory.
                    Radius360XGlobal.SetLoginUserGUID(userData.ID);
                    MainLib.SetLoggedInClientId(userData.ClientId);
                    Radius360XGlobal.SetLoginUser(userData);
                    MainLib.UsersDB.SaveItem(userData);
                }



            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        #region GetUserName
        /// <summary>
        /// Linear scan of all users that returns the first one whose UserName matches sUserName.
        /// With no match, it returns the placeholder user built below instead of null. If GetItems
        /// yields something other than a List, or a user has a null UserName, the exception is
        /// logged and the placeholder comes back even if a later user would have matched.
        /// </summary>
        public static Models.User GetUserByName(string sUserName)
        {
            Models.User user = new Models.User();
            List<Models.User> listUsers = null;

            try
            {

                user.UserName = "";
                user.FirstName = "";
                user.LastName = "";
                user.ID = "";
                user.Password = "";
                user.PhoneNumber = "";
                user.RoleName = "";

               

                if (listUsers == null)
                {
                    listUsers = (List<Models.User>)MainLib.UsersDB.GetItems();
                }

                if (listUsers.Count == 0)
                {
                    listUsers = (List<Models.User>)MainLib.UsersDB.GetItems();
                }
                if (listUsers != null)
                {
                    int listUserCount = listUsers.Count;
                    for (int i = 0; i < listUserCount; i++)
                    {
                        // string.CompareTo is culture-sensitive and case-sensitive, so user names
                        // that differ only in letter case do not match.
                        if (listUsers[i].UserName.CompareTo(sUserName) == 0)
                        {
                            return listUsers[i];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            return user;
        }
        #endregion

        /// <summary>
        /// Posts a form-encoded login request and reports through callback whether the server marks
        /// this program ID as matched. The callback gets true only when the reply contains the
        /// match text exactly as written, and false otherwise. The method is async void, so callers
        /// cannot await it and learn the result only through callback. An exception logs and calls
        /// back with false, while a null response skips the callback.
        /// </summary>
        public static async void CheckForMultipleDeviceLogin(Action<bool, string> callback = null, string comingFrom = null)
        {
            try
            {

                
                string sHTTPAddress = "";
                sHTTPAddress = "https://myaccount.contoso.example/";

                sHTTPAddress += "Auth/WebServices/AuthLogin.asmx/UserLoginNEW";

                string sRequestData = "UserName=";
                // Uri.EscapeDataString keeps characters such as & and = inside the user name or
                // password from splitting the form fields. A null login name throws here and ends
                // in the catch, which calls back with false.
                sRequestData += Uri.EscapeDataString(Radius360XGlobal.GetLoginUserName());
                sRequestData += "&Password=";
                string password = Radius360XGlobal.GetLoginUserPassword();
                // The request carries the decrypted auxiliary password, and the same plain text
                // feeds the salt hash below.
                string decryptedPassword = EncryptionDycryptionManager.Decrypt(Radius360XGlobal.GetLoginUserAuxPassword());


                sRequestData += Uri.EscapeDataString(decryptedPassword);
                sRequestData += "&AppID=7&Salt=";
                string salt;
                // The Salt field is the first 10 characters of the Base64 text of the SHA-512 hash
                // of the decrypted password. The digest is 64 bytes, so its Base64 text is 88
                // characters and Substring(0, 10) always fits.
                using (var sha512 = System.Security.Cryptography.SHA512.Create())
                {
                    salt = Convert.ToBase64String(sha512.ComputeHash(
                        System.Text.Encoding.UTF8.GetBytes(decryptedPassword)));
                }

                string substring = salt.Substring(0, 10);
                sRequestData += substring;
                var dbProgram = MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", Radius360XGlobal.GetLoginUserName());
                if (dbProgram != null && dbProgram.Any())
                {
                    sRequestData += "&RequestedProgramId=" + dbProgram.FirstOrDefault().ID;
                }
                else
                {
                    sRequestData += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                }
                sRequestData += "&RequestedProgramId=" + Radius360XGlobal.GetProgramId();
                // The DeviceName field is filled from Environment.UserName, which is the
                // operating-system user name of the process.
                sRequestData += "&DeviceName=" + System.Environment.UserName;
                sRequestData += "&AppVersion=" + MainLib.APPLICATION_VERSION;
                sRequestData += "&IsProgramIdConfirmed=0";
                sRequestData += "&IsProgramIdMatched=0";

                string sContent = sRequestData;

                // The content type application/x-www-form-urlencoded matches the name=value pairs
                // joined by & above. The Accept header asks for JSON, yet the reply is only
                // searched as raw text.
                using(HttpContent content_requested = new StringContent(sContent, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"))
                {
                    using(HttpClient cl = new HttpClient())
                    {
                        cl.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

                        using (HttpResponseMessage resp = await cl.PostAsync(sHTTPAddress, content_requested).ConfigureAwait(false))
                        {
                            if (resp != null)
                            {
                                // A 401 resets the HTTP service token, but the body is still read
                                // and the callback still runs. It then receives false unless the
                                // body happens to contain the match text.
                                if (resp.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                                {
                                    HttpService.ResetToken();
                                }

                                using (HttpContent content = resp.Content)
                                {
                                    string message = "";

                                    message = await content.ReadAsStringAsync().ConfigureAwait(false);

                                    // Plain substring test on the raw body, so it depends on exact
                                    // formatting. A reply with a space after the colon, or a
                                    // numeric 1 instead of the string "1", gives false.
                                    string multipleLoginMatch = "\"IsProgramIdMatched\":\"1\"";

                                    if (!string.IsNullOrWhiteSpace(message) && message.Contains(multipleLoginMatch))
                                    {
                                        callback?.Invoke(true, comingFrom);
                                    }
                                    else
                                    {
                                        callback?.Invoke(false, comingFrom);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                callback?.Invoke(false, comingFrom);
            }
        }

        /// <summary>
        /// Entry point for a full sync. It goes ahead when the current user's UpdateFrequency is
        /// the literal "Update by buttons" or when no update is flagged as running. It then asks
        /// CheckForMultipleDeviceLogin and hands the answer to SyncUpdate. Both are async void, so
        /// SyncAll returns before any network work finishes, and completion reaches the caller only
        /// through callback. A null login response means neither SyncUpdate nor callback ever runs.
        /// </summary>
        public static async void SyncAll(Action<string, object> callback = null, string comingFrom = null) 
        {
            try
            {
                string timeInterval = "";
                Models.User currentUser = MainDefinitions.UserDB.GetItem(Radius360XGlobal.GetLoginUserGUID());
                if (currentUser != null && !string.IsNullOrEmpty(currentUser.UpdateFrequency))
                { timeInterval = currentUser.UpdateFrequency; }

                // With "Update by buttons" the IsUpdateStart check is bypassed, so this branch
                // also starts a sync while another one is flagged as running.
                if (timeInterval == "Update by buttons" || !Radius360XGlobal.IsUpdateStart)
                {
                    UpdateDataCommon.CheckForMultipleDeviceLogin((isOtherLogin, from) => SyncUpdate(isOtherLogin, from, callback), comingFrom);
                }
              
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// If the login check reports the program ID as matched, ResetDatabase wipes the local data
        /// and nothing else runs: no sync, no callback, no finally block. Otherwise, when online,
        /// it walks _allSyncTables in order, pushing pending rows, marking them synced, then
        /// downloading and merging each table. A null download stops the loop. The finally clears
        /// IsUpdateStart, resets the timer, invokes callback once and may rebuild the shell.
        /// </summary>
        private static async void SyncUpdate(bool IsUserExistAlreadyLogin, string comingFrom, Action<string, object> callback = null)
        {
            if (IsUserExistAlreadyLogin)
            {
                ResetDatabase();
            }
            else
            {
                // The timer is reset on the UI thread before the sync starts, and again in the
                // finally and in the dispatched result block, so it restarts whichever path ends
                // the sync.
                Application.Current.Dispatcher.Dispatch(() =>
                {
                    App.ResetTimer(null);
                });
                try
                {
                    if (Radius360XGlobal.IsConnection())
                    {
                        bool isNetStuck = false;
                        // Set before the loop and cleared only in the finally, so it stays true
                        // across every table, including when a push or download throws and ends
                        // the loop early.
                        Radius360XGlobal.IsUpdateStart = true;
                        foreach (var targetTable in _allSyncTables)
                        {
                            // A table with no pending rows serializes to "[]". That parses to no
                            // objects and leaves id empty, so nothing is sent. An empty string
                            // from an unknown table or a logged failure skips the parse entirely.
                            string syncPendingData = GetSyncPendingDataForTable(targetTable.m_sAPITableName);
                            string id = "";
                            if (!string.IsNullOrEmpty(syncPendingData))
                            {
                                foreach (JObject root in JArray.Parse(syncPendingData).Children<JObject>())
                                {
                                    foreach (JProperty prop in root.Properties())
                                    {
                                        string name = prop.Name;
                                        string value = prop.Value.ToString();
                                        if (name == "ID")
                                        {
                                            id = value;
                                        }
                                    }
                                }
                                // Only the last ID found across the pending rows is kept. It is
                                // passed with the whole JSON array, so every pending row of the
                                // table travels in one request; for example, pending orders A then
                                // B give id = B.
                                if (!string.IsNullOrEmpty(id))
                                {
                                    string response = await HttpService.HTTP_BULK_PUT(id, targetTable.m_sAPITableName, syncPendingData);

                                    if (response == "Bad Request")
                                    {
                                        UpdateGenericTables(targetTable.m_sAPITableName, null, response);
                                    }
                                    else if (!string.IsNullOrEmpty(response) && response != "Bad Request" && response != "Duplicate Device")
                                    {
                                        //write response in local table
                                        if (JsonConvert.DeserializeObject(response) is IEnumerable myList)
                                        {
                                            // Any other non-empty reply except "Duplicate Device"
                                            // is parsed as JSON. Each element of the parsed list
                                            // is a Json.NET value whose ToString gives the bare ID
                                            // text without quotes, and that row's SyncPending is
                                            // set to 0. A reply that is not valid JSON makes
                                            // DeserializeObject throw, and the catch ends the
                                            // whole loop.
                                            UpdateGenericTables(targetTable.m_sAPITableName, myList);
                                        }
                                    }
                                }
                            }

                            // AppErrorLog is push-only here: its pending rows are sent and flagged
                            // as synced, but error rows are never downloaded back.
                            if (targetTable.m_sAPITableName != nameof(AppErrorLog))
                            {
                                string response = "";
                                // Custom-field tables are fetched with HTTP_GET_ALL and all others
                                // with HTTP_GET. Both receive the API name and
                                // m_sRadiusSyncTableName, while the merge below switches on
                                // m_sTableName.
                                if (targetTable.m_isCustomfieldTable)
                                {
                                    response = await HttpService.HTTP_GET_ALL(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                                }
                                else
                                {
                                    response = await HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName);
                                }
                                // Three outcomes. Text is merged with the message "Item Changed",
                                // which SetRadiusSyncStatusLocal joins to the row count; for
                                // example 12 rows are recorded as "Item Changed12". An empty
                                // string skips this table and the loop goes on. Null is treated as
                                // a stuck network.
                                if (response != null && response.Length > 0)
                                {
                                    ModifiedDate_Reset(targetTable.m_sTableName, response, "Item Changed");
                                }
                                else if (response == null)
                                {
                                    // Breaking here leaves every later table in _allSyncTables
                                    // neither pushed nor downloaded for this run. The StuckNet
                                    // message goes out immediately, and the alert follows on the
                                    // UI thread.
                                    isNetStuck = true;
                                    WeakReferenceMessenger.Default.Send<string>("StuckNet");
                                    break;
                                }
                            }
                        }
                        // The result is shown on the UI thread after the loop, using whatever
                        // isNetStuck ended as. isDataResetPopup keeps a second sync that finishes
                        // during an awaited success alert from running its own success branch. The
                        // trailing timer calls after the if-chain run either way.
                        Application.Current.Dispatcher.Dispatch(async () =>
                        {
                            if (isNetStuck)
                            {
                                Shell.Current.DisplayAlert("Error", "Sync failed, your internet is not stable or very slow. Please try again. Or please try to move to a better Internet location and try again.", "Ok");
                                WeakReferenceMessenger.Default.Send<string>("InterNetSlow");
                            }
                            else if(!isDataResetPopup)
                            {
                                // The flag is cleared only after the success alert is dismissed.
                                // If no user is logged in, it is set and cleared at once without
                                // an alert.
                                isDataResetPopup = true;
                                if (comingFrom == "FromTimer") App.DisposeTimer();
                                App.ResetTimer(null);
                                if(Radius360XGlobal.IsLoggedIn)
                                {
                                    await Application.Current.MainPage.DisplayAlert("Success", "Data synced successfully", "Ok");
                                }
                                isDataResetPopup = false;
                            }

                            if (comingFrom == "FromTimer")
                            {
                                App.DisposeTimer();
                            }
                            App.ResetTimer(null);
                        });
                    }
                    else
                    {
                        // Offline, nothing is pushed or pulled. A toast tells demo users apart
                        // from others, and the finally block still runs and invokes callback.
                        if (Radius360XGlobal.IsDemoUser)
                        {
                            Radius360XGlobal.ShowToast("Not Allow with demo user");
                        }
                        else
                        {
                            Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                        }
                    }
                }
                catch (Exception ex)
                {
                    BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                }
                finally
                {
                    Radius360XGlobal.IsUpdateStart = false;
                    App.ResetTimer(null);
                    callback?.Invoke("", null);
                    // A MasterMenuCustom merge sets IsMenuItemChanged. A sync not driven by the
                    // timer then replaces MainPage with a new AppShell on the UI thread, so the
                    // rebuilt shell reads the merged menu rows.
                    if (Radius360XGlobal.IsMenuItemChanged && comingFrom != "FromTimer")
                    {
                        Application.Current.Dispatcher.Dispatch(() =>
                        {
                            Application.Current.MainPage = new AppShell();
                        });
                    }
                }
            }
        }
        /// <summary>
        /// Queued to the main thread; the method returns immediately, and its try covers only the
        /// queueing call. Only when a local database exists for the logged-in user does the queued
        /// code run its steps. It deletes the local and master databases, removes that user's
        /// UserProgram and CompanyDetail rows, makes another stored program current, shows an alert
        /// and quits. Without that database nothing happens and the app keeps running.
        /// </summary>
        public static void ResetDatabase()
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (g_nativeService == null)
                    {
                        g_nativeService = new NativeService();
                    }
                    if (g_nativeService.MasterDatabaseExists((int)(NativeService.DatabaseType.DT_LOCAL_DATABASE), Radius360XGlobal.GetLoginUserName()))
                    {
                        g_nativeService.DeleteMasterDatabase((int)NativeService.DatabaseType.DT_LOCAL_DATABASE, Radius360XGlobal.GetLoginUserName());
                        g_nativeService.DeleteMasterDatabase((int)NativeService.DatabaseType.DT_MASTER_DATABASE, Radius360XGlobal.GetLoginUserName());

                        string userName = Radius360XGlobal.GetLoginUserName();
                        MainLib.ProgramDB.DeleteItemsOfField("loginusername", userName);

                        MainLib.CompanyDetailDB.DeleteItemsOfField("loginusername", userName);

                        // Once this user's rows are gone, the first remaining UserProgram, in
                        // GetItems order, is marked current and saved. When no other program is
                        // stored, the step is skipped.
                        IEnumerable<UserProgram> para2 = MainLib.ProgramDB.GetItems();
                        if (para2.Any())
                        {
                            var program = para2.FirstOrDefault();
                            program.iscurrentuser = 1;
                            MainLib.ProgramDB.SaveItem(program);
                        }


                        await Shell.Current.DisplayAlert("Information", "You are logged in from some other device. All the data will be lost from this device.", "Ok");
                        Application.Current.Quit();
                    }

                });
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Merges a JSON array of server rows into the local table named by target_table. Most
        /// tables delete local rows that have incoming IDs and SyncPending = 0, then save the whole
        /// list. Tables with a full-reset branch delete wider when isFullReset is true. Unknown
        /// names, and lists that are null or empty, change nothing. SetRadiusSyncStatusLocal
        /// records the count only when rows arrived. Offline, only a toast is shown.
        /// </summary>
        public static void ModifiedDate_Reset(string target_table, string data, string msg = "", bool isFullReset = false)
        {
            if (Radius360XGlobal.IsConnection())
            {
                try
                {
                    switch (target_table)
                    {
                        case nameof(SalesOrder):
                            {


                                List<SalesOrder> myList = JsonConvert.DeserializeObject<List<SalesOrder>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    // IDs are wrapped in single quotes with inner quotes doubled
                                    // for the IN list; for example IDs A1 and O'B become
                                    // 'A1','O''B'.
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    // ConvertManyDates works on the same list objects that
                                    // SaveManyItems then saves, so its changes are what reach the
                                    // database.
                                    MainLib.SalesOrderDB.ConvertManyDates(myList);
                                    // The SyncPending = 0 condition keeps unsent local edits from
                                    // being deleted: a local order with SyncPending 1 keeps its
                                    // row through this delete, and SaveManyItems then handles the
                                    // incoming copy.
                                    string deleteCommand = "Delete from " + MainLib.SalesOrderDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.SalesOrderDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.SalesOrderDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesOrder), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(SalesOrderLineItem):
                            {


                                List<SalesOrderLineItem> myList = JsonConvert.DeserializeObject<List<SalesOrderLineItem>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.SalesOrderLineItemDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.SalesOrderLineItemDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.SalesOrderLineItemDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.SalesOrderLineItemDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesOrderLineItem), myList.Count, msg);

                                }
                                break;
                            }

                        case nameof(Allocation):
                            {


                                List<Allocation> myList = JsonConvert.DeserializeObject<List<Allocation>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.AllocationDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.AllocationDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.AllocationDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.AllocationDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(Allocation), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(SalesRep):
                            {


                                List<SalesRep> myList = JsonConvert.DeserializeObject<List<SalesRep>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.SalesRepDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.SalesRepDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.SalesRepDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.SalesRepDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesRep), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(Customer):
                            {
                                // Null JSON values are skipped and unknown properties ignored, so
                                // a missing or null field keeps whatever the Customer constructor
                                // set.
                                var settings = new JsonSerializerSettings
                                {
                                    NullValueHandling = NullValueHandling.Ignore,
                                    MissingMemberHandling = MissingMemberHandling.Ignore
                                };

                                // Before parsing, each literal "creditLimit":null becomes the NaN
                                // token, which Json.NET reads as a floating-point not-a-number, so
                                // that field is set rather than skipped by the null setting above.
                                // The match is exact text: "creditLimit": null with a space is
                                // left unchanged.
                                if (!string.IsNullOrWhiteSpace(data) && data.Contains("\"creditLimit\":null"))
                                {
                                    data = data.Replace("\"creditLimit\":null", "\"creditLimit\":NaN");
                                }

                                List<Customer> myList = JsonConvert.DeserializeObject<List<Customer>>(data, settings);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.CustomerDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    // Customer deletes also require Stage = 0, so rows with any
                                    // other Stage are never removed here. The full-reset form
                                    // removes every Stage 0 row regardless of ID or SyncPending,
                                    // pending ones included.
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.CustomerDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0 And Stage = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.CustomerDB.m_sTableName + " Where Stage = 0;";
                                    }
                                    MainDefinitions.CustomerDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.CustomerDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(Customer), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(Stop):
                            {


                                List<Stop> myList = JsonConvert.DeserializeObject<List<Stop>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.StopDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.StopDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.StopDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.StopDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(Stop), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(Item):
                            {
                                List<Item> myList = JsonConvert.DeserializeObject<List<Item>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.ItemDB.ConvertManyDates(myList);
                                    // With isFullReset the whole Item table is emptied, including
                                    // rows with SyncPending = 1, before the server list is saved.
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.ItemDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.ItemDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.ItemDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.ItemDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(Item), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(ItemSite):
                            {
                                List<ItemSite> myList = JsonConvert.DeserializeObject<List<ItemSite>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.ItemSiteDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.ItemSiteDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.ItemSiteDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.ItemSiteDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.ItemSiteDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ItemSite), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(SalesRepCustomerRelation):
                            {
                                List<SalesRepCustomerRelation> myList = JsonConvert.DeserializeObject<List<SalesRepCustomerRelation>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.SalesRepCustomerRelationDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.SalesRepCustomerRelationDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.SalesRepCustomerRelationDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.SalesRepCustomerRelationDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.SalesRepCustomerRelationDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesRepCustomerRelation), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(PriceLevel):
                            {

                                List<PriceLevel> myList = JsonConvert.DeserializeObject<List<PriceLevel>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.PriceLevelDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.PriceLevelDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.PriceLevelDB.m_sTableName;
                                    }
                                    MainDefinitions.PriceLevelDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.PriceLevelDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(PriceLevel), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(PriceLevelPerItem):
                            {
                                List<PriceLevelPerItem> myList = JsonConvert.DeserializeObject<List<PriceLevelPerItem>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.PriceLevelPerItemDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainLib.PriceLevelPerItemDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainLib.PriceLevelPerItemDB.m_sTableName;
                                    }
                                    MainLib.PriceLevelPerItemDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.PriceLevelPerItemDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(PriceLevelPerItem), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(Invoice):
                            {

                                List<Invoice> myList = JsonConvert.DeserializeObject<List<Invoice>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.InvoiceDB.ConvertManyDates(myList);
                                    // Invoice, like InvoiceLineItem, ReceivePayment,
                                    // ReceivePaymentApplyTo, SOIDocument, OrderGuideItem and the
                                    // Sales order tables, has no full-reset branch. isFullReset
                                    // has no effect here, and only matched non-pending IDs are
                                    // deleted.
                                    string deleteCommand = "Delete from " + MainDefinitions.InvoiceDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.InvoiceDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.InvoiceDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(Invoice), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(InvoiceLineItem):
                            {

                                List<InvoiceLineItem> myList = JsonConvert.DeserializeObject<List<InvoiceLineItem>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.InvoiceLineItemDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.InvoiceLineItemDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.InvoiceLineItemDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.InvoiceLineItemDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(InvoiceLineItem), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(ReceivePayment):
                            {
                                List<ReceivePayment> myList = JsonConvert.DeserializeObject<List<ReceivePayment>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.ReceivePaymentDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.ReceivePaymentDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.ReceivePaymentDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.ReceivePaymentDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ReceivePayment), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(ReceivePaymentApplyTo):
                            {
                                List<ReceivePaymentApplyTo> myList = JsonConvert.DeserializeObject<List<ReceivePaymentApplyTo>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.ReceivePaymentApplyToDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.ReceivePaymentApplyToDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.ReceivePaymentApplyToDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.ReceivePaymentApplyToDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ReceivePaymentApplyTo), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(CustomerType):
                            {

                                List<CustomerType> myList = JsonConvert.DeserializeObject<List<CustomerType>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.CustomerTypeDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.CustomerTypeDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.CustomerTypeDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.CustomerTypeDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.CustomerTypeDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CustomerType), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(CustomerShippingAddress):
                            {
                                List<CustomerShippingAddress> myList = JsonConvert.DeserializeObject<List<CustomerShippingAddress>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    // As for the other tables, rows with unsent local changes stay.
                                    myList = myList.Where(x => MainDefinitions.CustomerShippingAddressDB.GetItem(x.ID)?.SyncPending != 1).ToList();
                                    // Each kept row is deleted and saved by ID one at a time, not
                                    // through SQL. A row not yet stored locally gives null through
                                    // ?., which is not 1, so new rows are kept. The recorded count
                                    // is the filtered one; for example 10 received with 3 pending
                                    // locally records 7. If all incoming rows are pending, 0 is
                                    // recorded.
                                    myList.ForEach(x => MainDefinitions.CustomerShippingAddressDB.DeleteItem(x.ID));
                                    MainDefinitions.CustomerShippingAddressDB.ConvertManyDates(myList);
                                    MainDefinitions.CustomerShippingAddressDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CustomerShippingAddress), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(ScheduledCall):
                            {

                                List<ScheduledCall> myList = JsonConvert.DeserializeObject<List<ScheduledCall>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.ScheduledCallDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.ScheduledCallDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.ScheduledCallDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.ScheduledCallDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.ScheduledCallDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ScheduledCall), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(SOIDocument):
                            {


                                List<SOIDocument> myList = JsonConvert.DeserializeObject<List<SOIDocument>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.SOIDocumentDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.SOIDocumentDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.SOIDocumentDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.SOIDocumentDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SOIDocument), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(OrderGuideItem):
                            {


                                List<OrderGuideItem> myList = JsonConvert.DeserializeObject<List<OrderGuideItem>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.OrderGuideItemDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.OrderGuideItemDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.OrderGuideItemDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.OrderGuideItemDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(OrderGuideItem), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(CustomerPriceList):
                            {


                                List<CustomerPriceList> myList = JsonConvert.DeserializeObject<List<CustomerPriceList>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.CustomerPriceListDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainLib.CustomerPriceListDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainLib.CustomerPriceListDB.m_sTableName + ";";
                                    }
                                    MainLib.CustomerPriceListDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.CustomerPriceListDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CustomerPriceList), myList.Count, msg);


                                }
                                break;
                            }
                        case nameof(InventorySite):
                            {

                                List<InventorySite> myList = JsonConvert.DeserializeObject<List<InventorySite>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.InventorySiteDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainLib.InventorySiteDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainLib.InventorySiteDB.m_sTableName + ";";
                                    }
                                    MainLib.InventorySiteDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.InventorySiteDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(InventorySite), myList.Count, msg);


                                }
                                break;
                            }
                        case nameof(ShippingMethod):
                            {

                                List<ShippingMethod> myList = JsonConvert.DeserializeObject<List<ShippingMethod>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.ShippingMethodDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainLib.ShippingMethodDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainLib.ShippingMethodDB.m_sTableName + ";";
                                    }
                                    MainLib.ShippingMethodDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.ShippingMethodDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ShippingMethod), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(UnitOfMeasure):
                            {

                                List<UnitOfMeasure> myList = JsonConvert.DeserializeObject<List<UnitOfMeasure>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.UnitOfMeasureDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UnitOfMeasureDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UnitOfMeasureDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.UnitOfMeasureDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.UnitOfMeasureDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(UnitOfMeasure), myList.Count, msg);


                                }
                                break;
                            }
                        case nameof(UnitOfMeasureDefaultUnit):
                            {


                                List<UnitOfMeasureDefaultUnit> myList = JsonConvert.DeserializeObject<List<UnitOfMeasureDefaultUnit>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.UnitOfMeasureDefaultUnitDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UnitOfMeasureDefaultUnitDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UnitOfMeasureDefaultUnitDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.UnitOfMeasureDefaultUnitDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.UnitOfMeasureDefaultUnitDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(UnitOfMeasureDefaultUnit), myList.Count, msg);


                                }
                                break;
                            }
                        case nameof(UnitOfMeasureRelatedUnit):
                            {

                                List<UnitOfMeasureRelatedUnit> myList = JsonConvert.DeserializeObject<List<UnitOfMeasureRelatedUnit>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.UnitOfMeasureRelatedUnitDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UnitOfMeasureRelatedUnitDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UnitOfMeasureRelatedUnitDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.UnitOfMeasureRelatedUnitDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.UnitOfMeasureRelatedUnitDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(UnitOfMeasureRelatedUnit), myList.Count, msg);
                                }
                                break;
                            }
                        // MasterButtonCustom, MasterGridCustom, MasterMenuCustom and ClientOption
                        // are replaced wholesale. Every local row is deleted regardless of
                        // SyncPending or isFullReset, and SaveManyItems receives false as a second
                        // argument, unlike most tables.
                        case nameof(MasterButtonCustom):
                            {

                                List<MasterButtonCustom> myList = JsonConvert.DeserializeObject<List<MasterButtonCustom>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    MainLib.MasterButtonCustomDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.MasterButtonCustomDB.m_sTableName + ";";
                                    MainLib.MasterButtonCustomDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.MasterButtonCustomDB.SaveManyItems(myList, false);
                                    SetRadiusSyncStatusLocal(nameof(MasterButtonCustom), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(MasterGridCustom):
                            {

                                List<MasterGridCustom> myList = JsonConvert.DeserializeObject<List<MasterGridCustom>>(data);
                                if (myList != null && myList.Count > 0)
                                {

                                    MainLib.MasterGridCustomDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.MasterGridCustomDB.m_sTableName + ";";
                                    MainLib.MasterGridCustomDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.MasterGridCustomDB.SaveManyItems(myList, false);
                                    SetRadiusSyncStatusLocal(nameof(MasterGridCustom), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(MasterMenuCustom):
                            {

                                List<MasterMenuCustom> myList = JsonConvert.DeserializeObject<List<MasterMenuCustom>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    // Setting this flag is what makes SyncUpdate's finally block
                                    // rebuild the AppShell after a sync not driven by the timer.
                                    Radius360XGlobal.IsMenuItemChanged = true;
                                    MainLib.MasterMenuCustomDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.MasterMenuCustomDB.m_sTableName + ";";
                                    MainLib.MasterMenuCustomDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.MasterMenuCustomDB.SaveManyItems(myList, false);
                                    SetRadiusSyncStatusLocal(nameof(MasterMenuCustom), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(ClientOption):
                            {

                                List<ClientOption> myList = JsonConvert.DeserializeObject<List<ClientOption>>(data);
                                if (myList != null && myList.Count > 0)
                                {

                                    MainLib.ClientOptionDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.ClientOptionDB.m_sTableName + ";";
                                    MainLib.ClientOptionDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.ClientOptionDB.SaveManyItems(myList, false);
                                    SetRadiusSyncStatusLocal(nameof(ClientOption), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(User):
                            {

                                List<User> myList = JsonConvert.DeserializeObject<List<User>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] _ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        _ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }
                                    MainDefinitions.UserDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UserDB.m_sTableName + " where ID In (" + string.Join(",", _ids) + ") AND" + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.UserDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.UserDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.UserDB.SaveManyItems(myList);
                                    // Runs right after the user rows are replaced, so the newly
                                    // stored logged-in user gets the login passwords copied onto
                                    // it and is set again as the global login user.
                                    SetUserPassword();
                                    SetRadiusSyncStatusLocal(nameof(User), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(UserRole):
                            {


                                List<UserRole> myList = JsonConvert.DeserializeObject<List<UserRole>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.UserRoleDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.UserRoleDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.UserRoleDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.UserRoleDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(UserRole), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(Term):
                            {

                                List<Term> myList = JsonConvert.DeserializeObject<List<Term>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.TermDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.TermDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.TermDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.TermDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.TermDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(Term), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(CreditMemo):
                            {


                                List<CreditMemo> myList = JsonConvert.DeserializeObject<List<CreditMemo>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.CreditMemoDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.CreditMemoDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.CreditMemoDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.CreditMemoDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CreditMemo), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(CreditMemoLineItem):
                            {


                                List<CreditMemoLineItem> myList = JsonConvert.DeserializeObject<List<CreditMemoLineItem>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.CreditMemoLineItemDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainLib.CreditMemoLineItemDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainLib.CreditMemoLineItemDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.CreditMemoLineItemDB.SaveManyItems(myList, false);

                                    SetRadiusSyncStatusLocal(nameof(CreditMemoLineItem), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(SOLineItemSupTbl):
                            {
                                List<SOLineItemSupTbl> myList = JsonConvert.DeserializeObject<List<SOLineItemSupTbl>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.SOLineItemSupTblDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.SOLineItemSupTblDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.SOLineItemSupTblDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.SOLineItemSupTblDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.SOLineItemSupTblDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SOLineItemSupTbl), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(SalesOrderSupTbl):
                            {
                                List<SalesOrderSupTbl> myList = JsonConvert.DeserializeObject<List<SalesOrderSupTbl>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.SalesOrderSupTblDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.SalesOrderSupTblDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainDefinitions.SalesOrderSupTblDB.m_sTableName + ";";
                                    }
                                    MainDefinitions.SalesOrderSupTblDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.SalesOrderSupTblDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesOrderSupTbl), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(ItemImage):
                            {

                                List<ItemImage> myList = JsonConvert.DeserializeObject<List<ItemImage>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    { ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'"; }

                                    MainDefinitions.ItemImageDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.ItemImageDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";

                                    MainDefinitions.ItemImageDB.ExecuteNonQuery(deleteCommand);

                                    MainDefinitions.ItemImageDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ItemImage), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(ItemType):
                            {

                                List<ItemType> myList = JsonConvert.DeserializeObject<List<ItemType>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.ItemTypeDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.ItemTypeDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.ItemTypeDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.ItemTypeDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ItemType), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(SalesTaxCode):
                            {
                                // The line tax codes that the order's tax details join on.
                                List<SalesTaxCode> myList = JsonConvert.DeserializeObject<List<SalesTaxCode>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    // Each incoming ID is deleted one at a time without checking
                                    // SyncPending, so a local pending change to a sales tax code
                                    // is replaced by the server copy.
                                    myList.ForEach(x => MainDefinitions.SalesTaxCodeDB.DeleteItem(x.ID));
                                    MainDefinitions.SalesTaxCodeDB.ConvertManyDates(myList);
                                    MainDefinitions.SalesTaxCodeDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesTaxCode), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(LoaderDriverMap):
                            {

                                List<LoaderDriverMap> myList = JsonConvert.DeserializeObject<List<LoaderDriverMap>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainLib.LoaderDriverMapDB.ConvertManyDates(myList);
                                    string deleteCommand = string.Empty;
                                    if (!isFullReset)
                                    {
                                        deleteCommand = "Delete from " + MainLib.LoaderDriverMapDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    }
                                    else
                                    {
                                        deleteCommand = "Delete from " + MainLib.LoaderDriverMapDB.m_sTableName + ";";
                                    }
                                    MainLib.LoaderDriverMapDB.ExecuteNonQuery(deleteCommand);
                                    MainLib.LoaderDriverMapDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(LoaderDriverMap), myList.Count, msg);
                                }
                                break;
                            }
                        case nameof(PaymentMethod):
                            {
                                List<PaymentMethod> myList = JsonConvert.DeserializeObject<List<PaymentMethod>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.PaymentMethodDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.PaymentMethodDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.PaymentMethodDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.PaymentMethodDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(PaymentMethod), myList.Count, msg);

                                }
                                break;
                            }
                        // The custom-field tables from here to the end of the switch follow the
                        // plain pattern with no full-reset branch, so isFullReset is ignored and
                        // only matched, non-pending IDs are deleted.
                        case nameof(CustomField):
                            {


                                List<CustomField> myList = JsonConvert.DeserializeObject<List<CustomField>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.CustomFieldDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.CustomFieldDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.CustomFieldDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.CustomFieldDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CustomField), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(CustomFieldsAssignTo):
                            {
                                List<CustomFieldsAssignTo> myList = JsonConvert.DeserializeObject<List<CustomFieldsAssignTo>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.CustomFieldsAssignToDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.CustomFieldsAssignToDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.CustomFieldsAssignToDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.CustomFieldsAssignToDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CustomFieldsAssignTo), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(CustomerCustomFieldsData):
                            {


                                List<CustomerCustomFieldsData> myList = JsonConvert.DeserializeObject<List<CustomerCustomFieldsData>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.CustomerCustomFieldsDataDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.CustomerCustomFieldsDataDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.CustomerCustomFieldsDataDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.CustomerCustomFieldsDataDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(CustomerCustomFieldsData), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(ItemCustomFieldsData):
                            {


                                List<ItemCustomFieldsData> myList = JsonConvert.DeserializeObject<List<ItemCustomFieldsData>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.ItemCustomFieldsDataDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.ItemCustomFieldsDataDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.ItemCustomFieldsDataDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.ItemCustomFieldsDataDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(ItemCustomFieldsData), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(SalesOrderCustomFieldsData):
                            {

                                List<SalesOrderCustomFieldsData> myList = JsonConvert.DeserializeObject<List<SalesOrderCustomFieldsData>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.SalesOrderCustomFieldsDataDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.SalesOrderCustomFieldsDataDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.SalesOrderCustomFieldsDataDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.SalesOrderCustomFieldsDataDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(SalesOrderCustomFieldsData), myList.Count, msg);

                                }
                                break;
                            }
                        case nameof(InvoiceCustomFieldsData):
                            {


                                List<InvoiceCustomFieldsData> myList = JsonConvert.DeserializeObject<List<InvoiceCustomFieldsData>>(data);
                                if (myList != null && myList.Count > 0)
                                {
                                    string[] ids = new string[myList.Count];
                                    for (int i = 0; i < myList.Count; i++)
                                    {
                                        ids[i] = "'" + myList[i].ID?.Replace("'", "''") + "'";
                                    }

                                    MainDefinitions.InvoiceCustomFieldsDataDB.ConvertManyDates(myList);
                                    string deleteCommand = "Delete from " + MainDefinitions.InvoiceCustomFieldsDataDB.m_sTableName + " where ID In (" + string.Join(",", ids) + ") AND " + " SyncPending = 0;";
                                    MainDefinitions.InvoiceCustomFieldsDataDB.ExecuteNonQuery(deleteCommand);
                                    MainDefinitions.InvoiceCustomFieldsDataDB.SaveManyItems(myList);
                                    SetRadiusSyncStatusLocal(nameof(InvoiceCustomFieldsData), myList.Count, msg);

                                }
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                    BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                }
            }
            else
            {
                if (Radius360XGlobal.IsDemoUser)
                {
                    Radius360XGlobal.ShowToast("Not Allow with demo user");
                }
                else
                {
                    Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                }
            }
        }

        /// <summary>
        /// Serializes every local row with SyncPending = 1 for the named table as a JSON array. A
        /// table with none gives "[]". An unknown name gives an empty string, as does a logged
        /// exception, and SyncUpdate and SyncTables treat both as nothing to push. The flag is
        /// passed to the lookup as the text "1". For ItemImage, each pending image file is also
        /// uploaded before the rows are returned.
        /// </summary>
        public static string GetSyncPendingDataForTable(string tablename)
        {
            try
            {
                switch (tablename)
                {
                    case nameof(SalesOrder):
                        {
                            return JsonConvert.SerializeObject((List<SalesOrder>)MainLib.SalesOrderDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(SalesOrderLineItem):
                        {
                            return JsonConvert.SerializeObject((List<SalesOrderLineItem>)MainLib.SalesOrderLineItemDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(Allocation):
                        {
                            return JsonConvert.SerializeObject((List<Allocation>)MainLib.AllocationDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(OrderGuideItem):
                        {
                            return JsonConvert.SerializeObject((List<OrderGuideItem>)MainLib.OrderGuideItemDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(CustomerPriceList):
                        {
                            return JsonConvert.SerializeObject((List<CustomerPriceList>)MainLib.CustomerPriceListDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(SalesRep):
                        {
                            return JsonConvert.SerializeObject((List<SalesRep>)MainLib.SalesRepDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ItemImage):
                        {
                            // Images live in an Images folder under the native app path. It is
                            // created here when missing, and GetProductImagesFromFireBase writes
                            // to the same folder.
                            NativeService ns = new NativeService();
                            string sInitPath = Path.Combine(ns.GetPath(), "Images");
                            if (!Directory.Exists(sInitPath))
                            {
                                Directory.CreateDirectory(sInitPath);
                            }
                            var client = MainLib.ClientDB.GetItems().FirstOrDefault();
                            List<ItemImage> myList = (List<ItemImage>)MainDefinitions.ItemImageDB.GetItemsFromIdOfField("SyncPending", "1"); ;
                            foreach (var item in myList)
                            {
                                // Path.Combine returns the file name unchanged when it is rooted.
                                // IsPathInsideFolder therefore rejects both absolute names and
                                // names such as ../x.png. Such rows skip the upload but stay in
                                // the list that is returned for the push.
                                string sImagePath = Path.Combine(sInitPath, item.FileName);
                                if (!IsPathInsideFolder(sInitPath, sImagePath))
                                {
                                    continue;
                                }
                                // A missing file makes ReadAllBytes throw. The catch then ends the
                                // whole case and returns an empty string, so none of this table's
                                // pending rows are pushed in that run.
                                byte[] myImageData = File.ReadAllBytes(sImagePath);

                                if (Radius360XGlobal.IsConnection())
                                {
                                    // The storage path is the environment mode, two fixed
                                    // segments, the upper-cased client ID, ItemImages and the file
                                    // name. GetProductImagesFromFireBase uses the same layout to
                                    // download, except that it takes the client ID from
                                    // MainLib.GetLoggedInClientId.
                                    var firebaseStorage = new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET")
                                .Child(Radius360XGlobal.GetEnvironmentMode())
                                .Child("RAS")
                                .Child("437DCA74-C677-486B-8D70-98226BB21003")
                                .Child(client.ID.ToUpper())
                                .Child("ItemImages")
                                .Child(item.FileName)
                                .PutAsync(new MemoryStream(myImageData));
                                }
                                else
                                {
                                    // Offline, each pending image only shows a toast, yet its row
                                    // is still serialized and returned for the push.
                                    if (Radius360XGlobal.IsDemoUser)
                                    {
                                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                                    }
                                    else
                                    {
                                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                                    }
                                }
                            }
                            // The list returned here is the same one the loop walked, so rows
                            // whose upload was skipped or failed are still sent.
                            return JsonConvert.SerializeObject((List<ItemImage>)myList);
                        }
                    case nameof(Item):
                        {
                            return JsonConvert.SerializeObject((List<Item>)MainDefinitions.ItemDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(Customer):
                        {
                            return JsonConvert.SerializeObject((List<Customer>)MainDefinitions.CustomerDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(SalesRepCustomerRelation):
                        {
                            return JsonConvert.SerializeObject((List<SalesRepCustomerRelation>)MainDefinitions.SalesRepCustomerRelationDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(LoaderDriverMap):
                        {
                            return JsonConvert.SerializeObject((List<LoaderDriverMap>)MainLib.LoaderDriverMapDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(SOLineItemSupTbl):
                        {
                            return JsonConvert.SerializeObject((List<SOLineItemSupTbl>)MainDefinitions.SOLineItemSupTblDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(SalesOrderSupTbl):
                        {
                            return JsonConvert.SerializeObject((List<SalesOrderSupTbl>)MainDefinitions.SalesOrderSupTblDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(Invoice):
                        {
                            return JsonConvert.SerializeObject((List<Invoice>)MainDefinitions.InvoiceDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(InvoiceLineItem):
                        {
                            return JsonConvert.SerializeObject((List<InvoiceLineItem>)MainDefinitions.InvoiceLineItemDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ReceivePayment):
                        {
                            return JsonConvert.SerializeObject((List<ReceivePayment>)MainLib.ReceivePaymentDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ReceivePaymentApplyTo):
                        {
                            return JsonConvert.SerializeObject((List<ReceivePaymentApplyTo>)MainDefinitions.ReceivePaymentApplyToDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ShippingMethod):
                        {
                            return JsonConvert.SerializeObject((List<ShippingMethod>)MainLib.ShippingMethodDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(CustomerShippingAddress):
                        {
                            return JsonConvert.SerializeObject((List<CustomerShippingAddress>)MainDefinitions.CustomerShippingAddressDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ItemType):
                        {
                            return JsonConvert.SerializeObject((List<ItemType>)MainDefinitions.ItemTypeDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(PaymentMethod):
                        {
                            return JsonConvert.SerializeObject((List<PaymentMethod>)MainDefinitions.PaymentMethodDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(Term):
                        {
                            return JsonConvert.SerializeObject((List<Term>)MainDefinitions.TermDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(AppErrorLog):
                        {
                            return JsonConvert.SerializeObject((List<AppErrorLog>)MainDefinitions.AppErrorLogDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(CustomerType):
                        {
                            return JsonConvert.SerializeObject((List<CustomerType>)MainDefinitions.CustomerTypeDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ScheduledCall):
                        {
                            return JsonConvert.SerializeObject((List<ScheduledCall>)MainDefinitions.ScheduledCallDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(ClientOption):
                        {
                            return JsonConvert.SerializeObject((List<ClientOption>)MainLib.ClientOptionDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(SOIDocument):
                        {
                            return JsonConvert.SerializeObject((List<SOIDocument>)MainDefinitions.SOIDocumentDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    case nameof(User):
                        {
                            return JsonConvert.SerializeObject((List<User>)MainDefinitions.UserDB.GetItemsFromIdOfField("SyncPending", "1"));
                        }
                    default:
                        {
                            return "";
                        }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return "";
            }
        }
        /// <summary>
        /// Marks pushed rows as synced. For each element of myList it builds a new object of the
        /// table's type with only ID and SyncPending = 0 set, passes it to UpdateEditted and
        /// returns "Success". Unknown names give an empty string. A null myList, or any other
        /// exception, is logged and also gives an empty string.
        /// </summary>
        public static string UpdateGenericTables(string tablename, IEnumerable myList, string responseString = null)
        {
            try
            {
                switch (tablename)
                {
                    case nameof(SalesOrder):
                        {
                            foreach (var item in myList)
                            {
                                SalesOrder newItem = new SalesOrder();
                                // The element's ToString is the ID text returned by the server;
                                // every other field of the new object keeps its constructor
                                // default when it reaches UpdateEditted.
                                newItem.ID = item.ToString();
                                newItem.SyncPending = 0;
                                MainLib.SalesOrderDB.UpdateEditted(newItem);
                            }

                            return "Success";
                        }
                    case nameof(SalesOrderLineItem):
                        {
                            if (String.IsNullOrEmpty(responseString) && responseString == "Bad Request")
                            {
                                foreach (SalesOrderLineItem so in myList)
                                {
                                    List<SalesOrder> salesorder_list = (List<SalesOrder>)MainLib.SalesOrderDB.GetItemsFromIdOfField("ID", so.SalesOrderId);
                                    salesorder_list[0].SyncPending = 1;
                                    MainLib.SalesOrderDB.SaveItem(salesorder_list[0]);
                                }

                                Radius360XGlobal.ShouldUpdateAgain = true;
                                return "Success";
                            }

                            foreach (var item in myList)
                            {
                                SalesOrderLineItem slineItem = new SalesOrderLineItem();
                                slineItem.ID = item.ToString();
                                slineItem.SyncPending = 0;
                                MainLib.SalesOrderLineItemDB.UpdateEditted(slineItem);
                            }

                            return "Success";

                        }
                    case nameof(Allocation):
                        {
                            foreach (var item in myList)
                            {
                                Allocation aItem = new Allocation();
                                aItem.ID = item.ToString();
                                aItem.SyncPending = 0;
                                MainLib.AllocationDB.UpdateEditted(aItem);
                            }

                            return "Success";
                        }
                    case nameof(OrderGuideItem):
                        {
                            if (String.IsNullOrEmpty(responseString) && responseString == "Bad Request")
                            {
                                foreach (OrderGuideItem so in myList)
                                {
                                    List<OrderGuideItem> salesorder_list = (List<OrderGuideItem>)MainLib.OrderGuideItemDB.GetItemsFromIdOfField("ID", so.ID);
                                    salesorder_list[0].SyncPending = 1;
                                    MainLib.OrderGuideItemDB.SaveItem(salesorder_list[0]);
                                }
                                Radius360XGlobal.ShouldUpdateAgain = true;
                                return "Success";
                            }

                            foreach (var item in myList)
                            {
                                OrderGuideItem ogItem = new OrderGuideItem();
                                ogItem.ID = item.ToString();
                                ogItem.SyncPending = 0;
                                MainLib.OrderGuideItemDB.UpdateEditted(ogItem);
                            }

                            return "Success";
                        }
                    case nameof(CustomerPriceList):
                        {
                            if (String.IsNullOrEmpty(responseString) && responseString == "Bad Request")
                            {
                                foreach (CustomerPriceList cplitem in myList)
                                {
                                    List<CustomerPriceList> lcutomerpl = (List<CustomerPriceList>)MainLib.CustomerPriceListDB.GetItemsFromIdOfField("ID", cplitem.ID);
                                    lcutomerpl[0].SyncPending = 1;
                                    MainLib.CustomerPriceListDB.SaveItem(lcutomerpl[0]);
                                }

                                Radius360XGlobal.ShouldUpdateAgain = true;
                                return "Success";
                            }

                            foreach (var item in myList)
                            {
                                CustomerPriceList cplitem = new CustomerPriceList();
                                cplitem.ID = item.ToString();
                                cplitem.SyncPending = 0;
                                MainLib.CustomerPriceListDB.UpdateEditted(cplitem);
                            }

                            return "Success";
                        }
                    case nameof(SalesRep):
                        {
                            foreach (var item in myList)
                            {
                                SalesRep cplitem = new SalesRep();
                                cplitem.ID = item.ToString();
                                cplitem.SyncPending = 0;
                                MainLib.SalesRepDB.UpdateEditted(cplitem);
                            }

                            return "Success";
                        }
                    case nameof(ItemSite):
                        {
                            foreach (var item in myList)
                            {
                                ItemSite cplitem = new ItemSite();
                                cplitem.ID = item.ToString();
                                cplitem.SyncPending = 0;
                                MainDefinitions.ItemSiteDB.UpdateEditted(cplitem);
                            }

                            return "Success";
                        }
                    case nameof(Item):
                        {
                            foreach (var item in myList)
                            {
                                Item productUpdate = new Item();
                                productUpdate.ID = item.ToString();
                                productUpdate.SyncPending = 0;
                                MainDefinitions.ItemDB.UpdateEditted(productUpdate);
                            }

                            return "Success";
                        }
                    case nameof(ItemImage):
                        {
                            foreach (var item in myList)
                            {
                                ItemImage productImageUpdate = new ItemImage();
                                productImageUpdate.ID = item.ToString();
                                productImageUpdate.SyncPending = 0;
                                MainDefinitions.ItemImageDB.UpdateEditted(productImageUpdate);
                            }

                            return "Success";
                        }
                    case nameof(Customer):
                        {
                            foreach (var item in myList)
                            {
                                Customer accountUpdate = new Customer();
                                accountUpdate.ID = item.ToString();
                                accountUpdate.SyncPending = 0;
                                MainDefinitions.CustomerDB.UpdateEditted(accountUpdate);
                            }
                            return "Success";
                        }
                    case nameof(CustomerShippingAddress):
                        {
                            foreach (var item in myList)
                            {
                                CustomerShippingAddress customerUpdate = new CustomerShippingAddress();
                                customerUpdate.ID = item.ToString();
                                customerUpdate.SyncPending = 0;
                                MainDefinitions.CustomerShippingAddressDB.UpdateEditted(customerUpdate);
                            }

                            return "Success";
                        }
                    case nameof(SalesRepCustomerRelation):
                        {
                            foreach (var item in myList)
                            {
                                SalesRepCustomerRelation salesRepCustomerRelationUpdate = new SalesRepCustomerRelation();
                                salesRepCustomerRelationUpdate.ID = item.ToString();
                                salesRepCustomerRelationUpdate.SyncPending = 0;
                                MainDefinitions.SalesRepCustomerRelationDB.UpdateEditted(salesRepCustomerRelationUpdate);
                            }

                            return "Success";
                        }
                    case nameof(InventorySite):
                        {
                            foreach (var item in myList)
                            {
                                InventorySite invUpdate = new InventorySite();
                                invUpdate.ID = item.ToString();
                                invUpdate.SyncPending = 0;
                                MainLib.InventorySiteDB.UpdateEditted(invUpdate);
                            }
                            return "Success";
                        }
                    case nameof(ShippingMethod):
                        {
                            foreach (var item in myList)
                            {
                                ShippingMethod loader_update = new ShippingMethod();
                                loader_update.ID = item.ToString();
                                loader_update.SyncPending = 0;
                                MainLib.ShippingMethodDB.UpdateEditted(loader_update);
                            }

                            return "Success";
                        }
                    case nameof(UnitOfMeasure):
                        {
                            foreach (var item in myList)
                            {
                                UnitOfMeasure uom_update = new UnitOfMeasure();
                                uom_update.ID = item.ToString();
                                uom_update.SyncPending = 0;
                                MainDefinitions.UnitOfMeasureDB.UpdateEditted(uom_update);
                            }
                            return "Success";
                        }
                    case nameof(UnitOfMeasureDefaultUnit):
                        {
                            foreach (var item in myList)
                            {
                                UnitOfMeasureDefaultUnit uommu_update = new UnitOfMeasureDefaultUnit();
                                uommu_update.ID = item.ToString();
                                uommu_update.SyncPending = 0;
                                MainDefinitions.UnitOfMeasureDefaultUnitDB.UpdateEditted(uommu_update);
                            }

                            return "Success";
                        }
                    case nameof(UnitOfMeasureRelatedUnit):
                        {
                            foreach (var item in myList)
                            {
                                UnitOfMeasureRelatedUnit uommru_update = new UnitOfMeasureRelatedUnit();
                                uommru_update.ID = item.ToString();
                                uommru_update.SyncPending = 0;
                                MainDefinitions.UnitOfMeasureRelatedUnitDB.UpdateEditted(uommru_update);
                            }

                            return "Success";
                        }
                    case nameof(PriceLevel):
                        {
                            foreach (var item in myList)
                            {

                                PriceLevel poUpdate = new PriceLevel();
                                poUpdate.ID = item.ToString();
                                poUpdate.SyncPending = 0;
                                MainDefinitions.PriceLevelDB.UpdateEditted(poUpdate);
                            }

                            return "Success";
                        }
                    case nameof(CustomerType):
                        {
                            foreach (var item in myList)
                            {
                                CustomerType ccUpdate = new CustomerType();
                                ccUpdate.ID = item.ToString();
                                ccUpdate.SyncPending = 0;
                                MainDefinitions.CustomerTypeDB.UpdateEditted(ccUpdate);
                            }

                            return "Success";
                        }
                    case nameof(ScheduledCall):
                        {
                            foreach (var item in myList)
                            {
                                ScheduledCall ccUpdate = new ScheduledCall();
                                ccUpdate.ID = item.ToString();
                                ccUpdate.SyncPending = 0;
                                MainDefinitions.ScheduledCallDB.UpdateEditted(ccUpdate);
                            }

                            return "Success";
                        }
                    case nameof(Term):
                        {
                            foreach (var item in myList)
                            {
                                Term ccUpdate = new Term();
                                ccUpdate.ID = item.ToString();
                                ccUpdate.SyncPending = 0;
                                MainDefinitions.TermDB.UpdateEditted(ccUpdate);
                            }

                            return "Success";
                        }
                    case nameof(LoaderDriverMap):
                        {
                            foreach (var item in myList)
                            {
                                LoaderDriverMap ccUpdate = new LoaderDriverMap();
                                ccUpdate.ID = item.ToString();
                                ccUpdate.SyncPending = 0;
                                MainLib.LoaderDriverMapDB.UpdateEditted(ccUpdate);
                            }

                            return "Success";
                        }
                    case nameof(SOLineItemSupTbl):
                        {
                            foreach (var item in myList)
                            {
                                SOLineItemSupTbl invOptionUpdate = new SOLineItemSupTbl();
                                invOptionUpdate.ID = item.ToString();
                                invOptionUpdate.SyncPending = 0;
                                MainDefinitions.SOLineItemSupTblDB.UpdateEditted(invOptionUpdate);
                            }

                            return "Success";
                        }
                    case nameof(SalesOrderSupTbl):
                        {
                            foreach (var item in myList)
                            {
                                SalesOrderSupTbl invOptionUpdate = new SalesOrderSupTbl();
                                invOptionUpdate.ID = item.ToString();
                                invOptionUpdate.SyncPending = 0;
                                MainDefinitions.SalesOrderSupTblDB.UpdateEditted(invOptionUpdate);
                            }

                            return "Success";
                        }
                    case nameof(Invoice):
                        {
                            foreach (var item in myList)
                            {
                                Invoice invoiceUpdate = new Invoice();
                                invoiceUpdate.ID = item.ToString();
                                invoiceUpdate.SyncPending = 0;
                                MainDefinitions.InvoiceDB.UpdateEditted(invoiceUpdate);
                            }

                            return "Success";
                        }
                    case nameof(InvoiceLineItem):
                        {
                            foreach (var item in myList)
                            {
                                InvoiceLineItem invoiceUpdate = new InvoiceLineItem();
                                invoiceUpdate.ID = item.ToString();
                                invoiceUpdate.SyncPending = 0;
                                MainDefinitions.InvoiceLineItemDB.UpdateEditted(invoiceUpdate);
                            }

                            return "Success";
                        }
                    case nameof(ReceivePayment):
                        {
                            foreach (var item in myList)
                            {
                                ReceivePayment payment = new ReceivePayment();
                                payment.ID = item.ToString();
                                payment.SyncPending = 0;
                                MainLib.ReceivePaymentDB.UpdateEditted(payment);
                            }

                            return "Success";
                        }
                    case nameof(ReceivePaymentApplyTo):
                        {
                            foreach (var item in myList)
                            {
                                ReceivePaymentApplyTo paymentApply = new ReceivePaymentApplyTo();
                                paymentApply.ID = item.ToString();
                                paymentApply.SyncPending = 0;
                                MainDefinitions.ReceivePaymentApplyToDB.UpdateEditted(paymentApply);
                            }

                            return "Success";
                        }
                    case nameof(AppErrorLog):
                        {
                            foreach (var item in myList)
                            {
                                AppErrorLog errorlogUpdate = new AppErrorLog();
                                errorlogUpdate.ID = item.ToString();
                                errorlogUpdate.SyncPending = 0;
                                MainDefinitions.AppErrorLogDB.UpdateEditted(errorlogUpdate);
                            }

                            return "Success";
                        }
                    case nameof(SOIDocument):
                        {
                            foreach (var item in myList)
                            {
                                SOIDocument sOIDocUpdate = new SOIDocument();
                                sOIDocUpdate.ID = item.ToString();
                                sOIDocUpdate.SyncPending = 0;
                                MainDefinitions.SOIDocumentDB.UpdateEditted(sOIDocUpdate);
                            }

                            return "Success";
                        }
                    case nameof(ItemType):
                        {
                            foreach (var item in myList)
                            {
                                ItemType inventoryUpdate = new ItemType();
                                inventoryUpdate.ID = item.ToString();
                                inventoryUpdate.SyncPending = 0;
                                MainDefinitions.ItemTypeDB.UpdateEditted(inventoryUpdate);
                            }

                            return "Success";
                        }
                    case nameof(PaymentMethod):
                        {
                            foreach (var item in myList)
                            {
                                PaymentMethod eqUpdate = new PaymentMethod();
                                eqUpdate.ID = item.ToString();
                                eqUpdate.SyncPending = 0;
                                MainDefinitions.PaymentMethodDB.UpdateEditted(eqUpdate);
                            }

                            return "Success";
                        }
                    case nameof(User):
                        {
                            foreach (var item in myList)
                            {
                                User usersUpdate = new User();
                                usersUpdate.ID = item.ToString();
                                usersUpdate.SyncPending = 0;
                                MainDefinitions.UserDB.UpdateEditted(usersUpdate);
                            }

                            return "Success";
                        }
                    default:
                        {
                            return "";
                        }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
                return "";
            }
        }
        /// <summary>
        /// Records a merge in the table's sync-status row. An empty msg becomes "Single Reset
        /// Count: ", and "loader" skips the update entirely. Info is msg followed by the count, so
        /// "Item Changed" with 25 gives "Item Changed25". A table with no status row is left
        /// unrecorded, since no row is created here.
        /// </summary>
        static void SetRadiusSyncStatusLocal(string tableName, int nItemCounterReceived, string msg)
        {
            try
            {
                if (msg == "")
                {
                    msg = "Single Reset Count: ";
                }
                else if (msg == "loader")
                {
                    return;
                }

                // When several status rows share the TableName, only the first one returned is
                // updated.
                List<Radius360SyncStatusLocal> list = (List<Radius360SyncStatusLocal>)MainLib.Radius360SyncStatusLocalDB.GetItemsFromIdOfField("TableName", tableName);

                if (list.Count > 0)
                {
                    Radius360SyncStatusLocal sync_status = list[0];
                    sync_status.LastModified = Radius360XGlobal.FormulateDate();
                    sync_status.LastRun = Radius360XGlobal.FormulateDate();
                    sync_status.Info = msg + nItemCounterReceived.ToString("D");

                    MainLib.Radius360SyncStatusLocalDB.SaveItem(sync_status);
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// The same push-then-pull loop as SyncUpdate, for a caller-chosen list. It has no
        /// multiple-login check, and it downloads every table it is given, AppErrorLog included.
        /// The HTTP tasks are waited on with .Result and nothing is awaited, so the method does its
        /// work on the calling thread before returning its task. isNeedAlert false suppresses both
        /// alerts but not the StuckNet message.
        /// </summary>
        public static async Task SyncTables(GenericItem[] _syncables, bool isNeedAlert = true)
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    bool isNetStuck = false;
                    Radius360XGlobal.IsUpdateStart = true;
                    foreach (var targetTable in _syncables)
                    {
                        string syncPendingData = GetSyncPendingDataForTable(targetTable.m_sAPITableName);
                        string id = "";
                        if (!string.IsNullOrEmpty(syncPendingData))
                        {
                            foreach (JObject root in JArray.Parse(syncPendingData).Children<JObject>())
                            {
                                foreach (JProperty prop in root.Properties())
                                {
                                    string name = prop.Name;
                                    string value = prop.Value.ToString();
                                    if (name == "ID")
                                    {
                                        id = value;
                                    }
                                }
                            }
                            if (!string.IsNullOrEmpty(id))
                            {
                                // .Result wraps a failure of the HTTP call in an
                                // AggregateException. The catch logs it, and the loop stops for
                                // all remaining tables.
                                string response = HttpService.HTTP_BULK_PUT(id, targetTable.m_sAPITableName, syncPendingData).Result;

                                if (response == "Bad Request")
                                {
                                    UpdateGenericTables(targetTable.m_sAPITableName, null, response);
                                }
                                else if (!string.IsNullOrEmpty(response) && response != "Bad Request" && response != "Duplicate Device")
                                {
                                    //write response in local table
                                    if (JsonConvert.DeserializeObject(response) is IEnumerable myList)
                                    {
                                        UpdateGenericTables(targetTable.m_sAPITableName, myList);
                                    }
                                }
                            }
                        }

                        string response1 = "";
                        if (targetTable.m_isCustomfieldTable)
                        {
                            response1 = HttpService.HTTP_GET_ALL(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName).Result;
                        }
                        else
                        {
                            response1 = HttpService.HTTP_GET(targetTable.m_sAPITableName, targetTable.m_sRadiusSyncTableName).Result;
                        }
                        // As in SyncUpdate, text is merged with "Item Changed", an empty string
                        // skips the table, and null counts as a stuck network and ends the loop.
                        if (response1 != null && response1.Length > 0)
                        {
                            ModifiedDate_Reset(targetTable.m_sTableName, response1, "Item Changed");
                        }
                        else if (response1 == null)
                        {
                            isNetStuck = true;
                            WeakReferenceMessenger.Default.Send<string>("StuckNet");
                            break;
                        }
                    }
                    // The alert is dispatched to the UI thread. With isNeedAlert false, a stuck
                    // network is reported only through the StuckNet message already sent in the
                    // loop.
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        if (isNetStuck)
                        {
                            if (isNeedAlert)
                            {
                                Shell.Current.DisplayAlert("Error", "Sync failed, your internet is not stable or very slow. Please try again. Or please try to move to a better Internet location and try again.", "Ok");
                            }
                        }
                        else if (isNeedAlert)
                        {
                            Application.Current.MainPage.DisplayAlert("Success", "Synced successfully", "Ok");
                        }
                    });
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            finally
            {
                Radius360XGlobal.IsUpdateStart = false;
                App.ResetTimer(null);
            }
        }

        /// <summary>
        /// Push-only variant: uploads each table's pending rows and marks them synced, with no
        /// download or merge. Unlike SyncTables, the ID passed along is the first ID in the array,
        /// not the last. Alerts, the offline toast and the finally block behave as in SyncTables.
        /// </summary>
        public static async Task HTTP_BULK_PUT(GenericItem[] _syncables, bool isNeedAlert = true)
        {
            try
            {
                if (Radius360XGlobal.IsConnection())
                {
                    bool isNetStuck = false;
                    Radius360XGlobal.IsUpdateStart = true;
                    foreach (var targetTable in _syncables)
                    {
                        var syncPendingData = GetSyncPendingDataForTable(targetTable.m_sAPITableName);
                        string id = "";

                        if (!string.IsNullOrEmpty(syncPendingData))
                        {
                            // Flattens the properties of all rows and takes the value of the first
                            // one named ID; for rows A then B this gives A.
                            id = JArray.Parse(syncPendingData).Children<JObject>().SelectMany(obj => obj.Properties()).Where(prop => prop.Name == "ID").Select(prop => prop.Value.ToString()).FirstOrDefault();
                            if (!string.IsNullOrEmpty(id))
                            {
                                string response = HttpService.HTTP_BULK_PUT(id, targetTable.m_sAPITableName, syncPendingData).Result;

                                if (response == "Bad Request")
                                {
                                    UpdateGenericTables(targetTable.m_sAPITableName, null, response);
                                }
                                else if (!string.IsNullOrEmpty(response) && response != "Bad Request" && response != "Duplicate Device")
                                {
                                    //write response in local table
                                    if (JsonConvert.DeserializeObject(response) is System.Collections.IEnumerable myList)
                                    {
                                        UpdateGenericTables(targetTable.m_sAPITableName, myList);
                                    }
                                }
                                // A null reply is skipped by both branches above and caught only
                                // here. It marks the network as stuck and stops the loop, so later
                                // tables are not pushed.
                                if (response == null)
                                {
                                    isNetStuck = true;
                                    WeakReferenceMessenger.Default.Send<string>("StuckNet");
                                    break;
                                }
                            }
                        }
                    }
                    Application.Current.Dispatcher.Dispatch(() =>
                    {
                        if (isNetStuck)
                        {
                            if (isNeedAlert)
                            {
                                Shell.Current.DisplayAlert("Error", "Sync failed, your internet is not stable or very slow. Please try again. Or please try to move to a better Internet location and try again.", "Ok");
                            }
                        }
                        else if (isNeedAlert)
                        {
                            Application.Current.MainPage.DisplayAlert("Success", "Synced successfully", "Ok");
                        }
                    });
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
            }
            finally
            {
                Radius360XGlobal.IsUpdateStart = false;
                App.ResetTimer(null);
            }
        }
        /// <summary>
        /// Normalizes both paths with GetFullPath, which resolves . and .. segments, then tests for
        /// an ordinal prefix of the base plus a trailing separator. The separator keeps a sibling
        /// folder from passing: with base /data/Images, /data/Images/a.png passes, while
        /// /data/Images2/a.png and /data/Images/../a.png fail.
        /// </summary>
        private static bool IsPathInsideFolder(string sBaseFolder, string sPath)
        {
            string sBase = Path.GetFullPath(sBaseFolder);
            if (!sBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                sBase += Path.DirectorySeparatorChar;
            }
            // Ordinal comparison, so letter case must match exactly for a path to count as inside.
            return Path.GetFullPath(sPath).StartsWith(sBase, StringComparison.Ordinal);
        }
        /// <summary>
        /// Downloads, from Firebase Storage into the Images folder, each stored item image whose
        /// item still exists with a non-empty name, overwriting local files. It runs only for
        /// logins other than Demo that have image rows, only online, and only when
        /// CheckProgramIdFromUserManagment(true) returns true. A failed image marks the run
        /// unsuccessful, but the loop continues. The success alert needs no failures, while the
        /// toast shows either way.
        /// </summary>
        public static async Task GetProductImagesFromFireBase()
        {
            App.ProductImagesSynced = false;
            if (g_nativeService == null)
            {
                g_nativeService = new NativeService();
            }
            string sInitPath = Path.Combine(g_nativeService.GetPath(), "Images");

            List<ItemImage> productImages = (List<ItemImage>)MainLib.ItemImagesDB.GetItems();
            if (productImages != null && productImages.Count > 0 && !Radius360XGlobal.GetLoginUserName().Equals("Demo"))
            {
                if (Radius360XGlobal.IsConnection())
                {
                    bool isSuccess = true;
                    await Task.Delay(10);
                    bool isCalledAPI = HttpService.CheckProgramIdFromUserManagment(true).Result;
                    if (isCalledAPI)
                    {
                        foreach (ItemImage pi in productImages)
                        {
                            // An image whose ItemId matches no item, or whose item has no name, is
                            // skipped without affecting isSuccess.
                            Item item = MainDefinitions.ItemDB.GetItemsFromIdOfField("ID", pi.ItemId)?.FirstOrDefault();
                            if (item != null && !string.IsNullOrEmpty(item.Name))
                            {
                                try
                                {
                                    string sNewPath = Path.Combine(sInitPath, pi.FileName);
                                    // A file name that resolves outside the Images folder counts
                                    // as a failure and is not downloaded.
                                    if (!IsPathInsideFolder(sInitPath, sNewPath))
                                    {
                                        isSuccess = false;
                                        continue;
                                    }
                                    System.Net.WebClient webClient = new System.Net.WebClient();


                                    // Fetches the download URL for the same folder layout that the
                                    // upload uses, keyed by the upper-cased logged-in client ID.
                                    // WebClient.DownloadData then fetches the bytes and blocks the
                                    // thread until they arrive.
                                    var url = await new FirebaseStorage("YOUR_FIREBASE_STORAGE_BUCKET")
                        .Child(Radius360XGlobal.GetEnvironmentMode())
                        .Child("RAS")
                        .Child("437DCA74-C677-486B-8D70-98226BB21003")
                        .Child(MainLib.GetLoggedInClientId().ToUpper())
                        .Child("ItemImages")
                        .Child(pi.FileName)
                        .GetDownloadUrlAsync();
                                    byte[] myImageBytes = webClient.DownloadData(url);
                                    // The folder is created only after a successful download,
                                    // right before the write, so File.WriteAllBytes has somewhere
                                    // to write.
                                    if (!Directory.Exists(sInitPath))
                                    {
                                        Directory.CreateDirectory(sInitPath);
                                    }
                                    File.WriteAllBytes(sNewPath, myImageBytes);
                                }
                                catch (Exception)
                                {
                                    isSuccess = false;
                                }
                            }
                        }
                        if (isSuccess)
                        {
                            await Shell.Current.DisplayAlert("Success", "Image restored successfully.", "Ok");
                        }
                        // ProductImagesSynced becomes true even when some images failed. It stays
                        // false when the program-ID check fails, when offline, for Demo logins, or
                        // when there are no image rows.
                        App.ProductImagesSynced = true;
                        Radius360XGlobal.ShowToast("Product Image restored successfully.");
                    }
                }
                else
                {
                    if (Radius360XGlobal.IsDemoUser)
                    {
                        Radius360XGlobal.ShowToast("Not Allow with demo user");
                    }
                    else
                    {
                        Radius360XGlobal.ShowToast("Please connect to the internet to perform this operation.");
                    }
                }
            }
        }

    }
}
