/*
 * Keeps per-login program settings in a list of ProgramStruct objects loaded from the
 * MainLib.ProgramDB table, with m_nCurrentUserIndex selecting the row that the getters and setters
 * act on. FillInProgramData fills the list from the table and picks the current row, either by
 * login name or by the row whose iscurrentuser flag is 1. It only appends, so both callers in this
 * class clear the list first. Plain setters change only the cached row. The *UpdatedNow methods
 * run a setter, copy the whole row into a UserProgram through CopyInAllValues with a given or
 * freshly generated stamp, save it, and mirror the stamp back into the cache. SetCurrentUser and
 * SetCurrentGivenUser rewrite the current-user flag on every row and save each one.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace BelraTro.Models
{
    /// <summary>
    /// Nearly every getter and setter shares one guard, Count &gt; m_nCurrentUserIndex. With an
    /// empty or unloaded list the getters return fixed fallbacks (GetCurrentUser returns null) and
    /// the setters do nothing, instead of indexing past the end.
    /// </summary>
    public class DBProgramUse
    {
        public int m_nRowCount = 0;
        /// <summary>
        /// Rows are kept in the order ProgramDB.GetItems returned them. m_nCurrentUserIndex and the
        /// index given to CopyInAllValues are positions in this list, so reordering it without
        /// moving the index points every getter and every save at another login.
        /// </summary>
        public List<ProgramStruct> m_vPrograms = null;
        /// <summary>
        /// Position of the current login in m_vPrograms. Besides the constructor, it is assigned
        /// only from a loop position in FillInProgramData or SetCurrentGivenUser, or from the
        /// pre-save row count in InitializeFirstUser, so it stays non-negative. Nothing clamps it
        /// when the list shrinks; the guards then simply treat the current row as absent.
        /// </summary>
        public int m_nCurrentUserIndex = 0;

        /// <summary>
        /// Starts with an empty, non-null list so the guards see Count 0 until FillInProgramData
        /// has run.
        /// </summary>
        public DBProgramUse()
        {
            m_vPrograms = new List<ProgramStruct>();
            m_nRowCount = 0;
            m_nCurrentUserIndex = 0;
        }

        /// <summary>
        /// Builds the default settings for a new login. Every later default the getters fall back
        /// on should agree with the values set here.
        /// </summary>
        public ProgramStruct GetInitializedStruct()
        {
            // Fields not assigned below keep their C# defaults. nStopsDayCombo, nStopsSortCombo
            // and nCallPlanHeaderSort stay 0, and the server, sync and SFTP strings stay null.
            ProgramStruct program = new ProgramStruct();
            program.sId = "";
            program.sLoginUserName = "";
            program.nHistoryCombo = 0;
            program.nProductGroupCombo = 0;
            program.sSecurityToken = "";
            program.sDateFirstUpdate = "";
            program.nProductSortType = 0;
            // The same text is the fallback GetUpdateFrequency returns when no current row is
            // loaded, so changing one without the other gives two different defaults.
            program.sUpdateFrequency = "Use Update Button";
            program.nUpdateOnStartup = 1;
            program.sPrinterAddress = "";
            program.nIsCurrentUser = 0;
            // Stored as text. GetRCodeCameraChoice parses it with uint.Parse, so it has to stay a
            // decimal digit string such as "0".
            program.sRCodeCameraChoice = "0";
            program.nInvoiceRedrawDelay = 800;
            program.sUpdated = "";
            program.nCallPlanRadio = 1;
            program.nOrdersSFARadio = 0;
            // On every platform except Android the delay stays at 100; the branch below replaces
            // it with 600 on Android only.
            program.nNetworkRetryCount = 20;
            program.nNetworkDelay = 100;
            // if hotspot then network delay is too long so reset
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                program.nNetworkDelay = 600;
            }

            // Colors are kept as hex strings and handed out as-is by GetToolBarColor and
            // GetToolBarTextColor.
            program.sToolbarColor = "#f2f2f2";
            program.sToolbarTextColor = "#000000";

            return (program);
        }

        /// <summary>
        /// Builds the defaults once as a ProgramStruct, then maps them field by field onto the
        /// UserProgram column names, so default values are defined only in GetInitializedStruct.
        /// The server, sync and SFTP columns are not assigned here.
        /// </summary>
        public UserProgram GetInitializedClass()
        {
            UserProgram dmi = new UserProgram();
            ProgramStruct user = GetInitializedStruct();
            dmi.ID = user.sId;
            dmi.loginusername = user.sLoginUserName;
            dmi.stopsdaycombo = user.nStopsDayCombo;
            dmi.stopssortcombo = user.nStopsSortCombo;
            dmi.historycombo = user.nHistoryCombo;
            dmi.productgroupcombo = user.nProductGroupCombo;
            dmi.securitytoken = user.sSecurityToken;
            dmi.DateFirstUpdate = user.sDateFirstUpdate;
            dmi.productsorttype = user.nProductSortType;
            dmi.UpdateFrequency = user.sUpdateFrequency;
            dmi.UpdateOnStartup = user.nUpdateOnStartup;
            dmi.printeraddress = user.sPrinterAddress;
            dmi.iscurrentuser = user.nIsCurrentUser;
            dmi.rcodeCameraChoice = user.sRCodeCameraChoice;
            dmi.invoiceRedrawDelay = user.nInvoiceRedrawDelay;
            dmi.TimeModified = user.sUpdated;
            dmi.callplanradio = user.nCallPlanRadio;
            dmi.callplanheadersort = user.nCallPlanHeaderSort;
            dmi.ordersfaradio = user.nOrdersSFARadio;
            dmi.networkRetryCount = user.nNetworkRetryCount;
            dmi.networkDelay = user.nNetworkDelay;
            dmi.toolbarColor = user.sToolbarColor;
            dmi.toolbarTextColor = user.sToolbarTextColor;

            return (dmi);
        }

        /// <summary>
        /// Counts rows in the table, not entries in m_vPrograms. It can therefore differ from
        /// GetListUsers().Count until FillInProgramData runs again.
        /// </summary>
        public int GetProgramValidCount()
        {
            int nCount = MainLib.ProgramDB.GetCount();

            return (nCount);
        }

        /// <summary>
        /// Appends one ProgramStruct per table row to m_vPrograms and chooses the current index. It
        /// returns true when at least one row was loaded, and false on an empty table or on any
        /// exception, which is logged. It never clears the list, so a second call without Clear
        /// duplicates every row and leaves the index pointing into the first copy.
        /// </summary>
        public bool FillInProgramData(string sLoginName)
        {
            try
            {
                // Set for every row copied in the login-name pass, so it means rows were loaded,
                // not that the name matched. A name absent from the table still returns true and
                // leaves m_nCurrentUserIndex at its previous value.
                bool bFested = false;

                List<UserProgram> vlist;
                // A null or empty name skips straight to the second pass, which picks the current
                // row by its stored flag instead.
                if (sLoginName != null && sLoginName.Length > 0)
                {
                    var plist = MainLib.ProgramDB.GetItems();
                    // A direct cast: if GetItems returns anything other than a List<UserProgram>,
                    // it throws InvalidCastException, which the catch turns into a false result.
                    vlist = (List<UserProgram>)plist;
                    if (vlist != null)
                    {
                        if (vlist.Count > 0)
                        {
                            for (int i = 0; i < vlist.Count; i++)
                            {
                                var item = new ProgramStruct();
                                // string.Equals here is ordinal and case-sensitive. If two rows
                                // share the name, the later one wins because the loop keeps
                                // overwriting the index. A null loginusername throws, and the
                                // method returns false with a partly filled list.
                                if (vlist[i].loginusername.Equals(sLoginName))
                                {
                                    m_nCurrentUserIndex = i;
                                }
                                // Runs for every row, not only the matching one, so the last call
                                // made carries the final row's ID rather than the chosen login's.
                                Radius360XGlobal.SetProgramId(vlist[i].ID);
                                item.sId = vlist[i].ID;
                                item.sLoginUserName = vlist[i].loginusername;
                                item.sUpdated = vlist[i].TimeModified;
                                item.sDateFirstUpdate = vlist[i].DateFirstUpdate;
                                item.sSecurityToken = vlist[i].securitytoken;
                                item.sUpdateFrequency = vlist[i].UpdateFrequency;
                                item.nUpdateOnStartup = vlist[i].UpdateOnStartup;
                                item.sPrinterAddress = vlist[i].printeraddress;
                                item.nIsCurrentUser = vlist[i].iscurrentuser;
                                item.nStopsDayCombo = vlist[i].stopsdaycombo;
                                item.nStopsSortCombo = vlist[i].stopssortcombo;
                                item.nHistoryCombo = vlist[i].historycombo;
                                item.nProductGroupCombo = vlist[i].productgroupcombo;
                                item.nProductSortType = vlist[i].productsorttype;
                                item.sRCodeCameraChoice = vlist[i].rcodeCameraChoice;
                                item.nInvoiceRedrawDelay = vlist[i].invoiceRedrawDelay;
                                item.nCallPlanRadio = vlist[i].callplanradio;
                                item.nCallPlanHeaderSort = vlist[i].callplanheadersort;
                                item.nOrdersSFARadio = vlist[i].ordersfaradio;
                                item.nNetworkRetryCount = vlist[i].networkRetryCount;
                                item.nNetworkDelay = vlist[i].networkDelay;
                                item.sToolbarColor = vlist[i].toolbarColor;
                                item.sToolbarTextColor = vlist[i].toolbarTextColor;
                                // Unlike GetUser, this copy includes the server, sync and SFTP
                                // fields, so CopyInAllValues can write them back unchanged on the
                                // next save of this row.
                                item.sServerName = vlist[i].ServerName;
                                item.sSFATemplate = vlist[i].SFATemplate;
                                item.sMemberId = vlist[i].MemberId;
                                item.sStartSyncDate = vlist[i].StartSyncDate;
                                item.sEndSyncDate = vlist[i].EndSyncDate;
                                item.sHostName = vlist[i].HostName;
                                item.sSFTPUserName = vlist[i].SFTPUserName;
                                item.sSFTPPassword = vlist[i].SFTPPassword;
                                item.sSFTPPORT = vlist[i].SFTPPORT;
                                // Appending in table order keeps list positions equal to the loop
                                // index i used for m_nCurrentUserIndex.
                                m_vPrograms.Add(item); // add to end and same order as list of orders

                                bFested = true;
                            }
                        }
                    }
                }

                if (bFested)
                {
                    return (true);
                }

                // Second pass, reached with an empty name or when the first pass loaded nothing.
                // It queries the table again rather than reusing vlist.
                var plist2 = MainLib.ProgramDB.GetItems();
                vlist = (List<UserProgram>)plist2;
                if (vlist != null)
                {
                    if (vlist.Count > 0)
                    {
                        for (int i = 0; i < vlist.Count; i++)
                        {
                            var item = new ProgramStruct();
                            // If no row has the flag, the index keeps its prior value; if several
                            // do, the last one wins. Example: flags 0, 1, 1 leave the index at 2.
                            if (vlist[i].iscurrentuser == 1)
                            {
                                m_nCurrentUserIndex = i;
                            }
                            Radius360XGlobal.SetProgramId(vlist[i].ID);
                            item.sId = vlist[i].ID;
                            item.sLoginUserName = vlist[i].loginusername;
                            item.sUpdated = vlist[i].TimeModified;
                            item.sDateFirstUpdate = vlist[i].DateFirstUpdate;
                            item.sSecurityToken = vlist[i].securitytoken;
                            item.sUpdateFrequency = vlist[i].UpdateFrequency;
                            item.nUpdateOnStartup = vlist[i].UpdateOnStartup;
                            item.sPrinterAddress = vlist[i].printeraddress;
                            item.nIsCurrentUser = vlist[i].iscurrentuser;
                            item.nStopsDayCombo = vlist[i].stopsdaycombo;
                            item.nStopsSortCombo = vlist[i].stopssortcombo;
                            item.nHistoryCombo = vlist[i].historycombo;
                            item.nProductGroupCombo = vlist[i].productgroupcombo;
                            item.nProductSortType = vlist[i].productsorttype;
                            item.sRCodeCameraChoice = vlist[i].rcodeCameraChoice;
                            item.nInvoiceRedrawDelay = vlist[i].invoiceRedrawDelay;
                            item.nCallPlanRadio = vlist[i].callplanradio;
                            item.nCallPlanHeaderSort = vlist[i].callplanheadersort;
                            item.nOrdersSFARadio = vlist[i].ordersfaradio;
                            item.nNetworkRetryCount = vlist[i].networkRetryCount;
                            item.nNetworkDelay = vlist[i].networkDelay;
                            item.sToolbarColor = vlist[i].toolbarColor;
                            item.sToolbarTextColor = vlist[i].toolbarTextColor;
                            item.sServerName = vlist[i].ServerName;
                            item.sSFATemplate = vlist[i].SFATemplate;
                            item.sMemberId = vlist[i].MemberId;
                            item.sStartSyncDate = vlist[i].StartSyncDate;
                            item.sEndSyncDate = vlist[i].EndSyncDate;
                            item.sHostName = vlist[i].HostName;
                            item.sSFTPUserName = vlist[i].SFTPUserName;
                            item.sSFTPPassword = vlist[i].SFTPPassword;
                            item.sSFTPPORT = vlist[i].SFTPPORT;
                            // Same full copy as the first pass, so rows loaded either way carry
                            // every stored field.
                            m_vPrograms.Add(item); // add to end and same order as list of orders
                        }
                        bFested = true;

                        return (true);
                    }
                }

                // Reached when the table gave no rows or a null list in both passes.
                return (false);
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast or a null login name, is logged and
                // reported as false. m_vPrograms keeps whatever rows were appended before the
                // failure.
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
                return (false);
            }
        }

        /// <summary>
        /// Returns the live cached list, not a copy. Callers that add, remove or reorder entries
        /// shift what m_nCurrentUserIndex points at.
        /// </summary>
        public List<ProgramStruct> GetListUsers()
        {
            return (m_vPrograms);
        }

        /// <summary>
        /// Searches only the cached list, so it sees the table as of the last FillInProgramData.
        /// The compare is ordinal and case-sensitive, and a cached row with a null name makes this
        /// method throw, since it has no catch.
        /// </summary>
        public bool IsExistUser(string sLoginName)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > 0)
                {
                    for (int i = 0; i < m_vPrograms.Count; i++)
                    {
                        if (m_vPrograms[i].sLoginUserName.Equals(sLoginName))
                        {
                            return (true);
                        }
                    }
                }
            }
            return (false);
        }
        /// <summary>
        /// Saves a row of defaults with an empty ID, reloads the cache in flag mode, then points
        /// the current index at the position where the new row is expected and stamps it as
        /// current. Failures are logged and leave the cache in whatever state the last step
        /// reached.
        /// </summary>
        public void InitializeFirstUser()
        {
            try
            {
                UserProgram user = GetInitializedClass();

                string dtString = Radius360XGlobal.CurrentDateInUTC();

                // Counted before the save so it equals the new row's zero-based position if the
                // table returns it last. Example: with 2 rows already stored, nCount is 2 and the
                // new row is expected at index 2.
                int nCount = MainLib.ProgramDB.GetCount();
                MainLib.ProgramDB.SaveItem(user);

                // FillInProgramData only appends, so the cache is cleared first. Passing an empty
                // name makes it choose the index by the stored flag, which the next assignment
                // then overrides.
                m_vPrograms.Clear();
                FillInProgramData("");

                // mark it as current user...
                m_nCurrentUserIndex = nCount; // first floor index is 0 and we added one already so we are at end
                // Writes the flags on every row, then saves the current row with dtString, but
                // only if that row's sId is non-empty.
                SetCurrentUserUpdatedNow(dtString);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Saves a default row under the given login name, reloads the cache by that name, and
        /// flags it as the current login with a fresh stamp. Exceptions are logged, not rethrown.
        /// </summary>
        public void AddNewUserAndSetCurrent(string sLoginName)
        {
            try
            {
                UserProgram user = GetInitializedClass();

                string dtString = Radius360XGlobal.CurrentDateInUTC();

                user.loginusername = sLoginName;
                // The new row takes its ID from Radius360XGlobal.tempProgramId rather than staying
                // empty as in InitializeFirstUser.
                user.ID = Radius360XGlobal.tempProgramId;
                MainLib.ProgramDB.SaveItem(user);

                m_vPrograms.Clear();
                // Reloading by name moves m_nCurrentUserIndex to the last row whose loginusername
                // equals sLoginName, which includes the row just saved if the table returns it.
                FillInProgramData(sLoginName);

                SetLoginUserName(sLoginName);
                // Flags that row as current, clears the flag on the others, and stamps the current
                // row with dtString.
                SetCurrentGivenUserUpdatedNow(dtString, sLoginName);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Returns the cached object itself. Because ProgramStruct is a class, field changes made
        /// by the caller alter the cache and reach the table with the next save that copies this
        /// row. Returns null when no row is loaded at the index.
        /// </summary>
        public ProgramStruct GetCurrentUser()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex]);
                }
            }

            return (null);
        }

        /// <summary>
        /// Reads the table afresh instead of the cache and returns a new ProgramStruct for the
        /// first row whose login equals sLoginName. It returns null when no row matches, when the
        /// cache is null, or when an exception is logged.
        /// </summary>
        public ProgramStruct GetUser(string sLoginName)
        {
            try
            {
                // The cache is only tested for null here; its contents play no part in the result.
                if (m_vPrograms != null)
                {
                    List<UserProgram> vlist;
                    var plist = MainLib.ProgramDB.GetItems();
                    vlist = (List<UserProgram>)plist;
                    if (vlist != null)
                    {
                        if (vlist.Count > 0)
                        {
                            for (int i = 0; i < vlist.Count; i++)
                            {
                                // Ordinal, case-sensitive compare; unlike FillInProgramData, the
                                // first match returns at once.
                                if (vlist[i].loginusername.Equals(sLoginName))
                                {
                                    // This copy stops at the toolbar text color, so the server,
                                    // sync and SFTP fields of the result stay null.
                                    var item = new ProgramStruct();
                                    item.sId = vlist[i].ID;
                                    item.sLoginUserName = vlist[i].loginusername;
                                    item.sUpdated = vlist[i].TimeModified;
                                    item.sDateFirstUpdate = vlist[i].DateFirstUpdate;
                                    item.sSecurityToken = vlist[i].securitytoken;
                                    item.sUpdateFrequency = vlist[i].UpdateFrequency;
                                    item.nUpdateOnStartup = vlist[i].UpdateOnStartup;
                                    item.sPrinterAddress = vlist[i].printeraddress;
                                    item.nIsCurrentUser = vlist[i].iscurrentuser;
                                    item.nStopsDayCombo = vlist[i].stopsdaycombo;
                                    item.nStopsSortCombo = vlist[i].stopssortcombo;
                                    item.nHistoryCombo = vlist[i].historycombo;
                                    item.nProductGroupCombo = vlist[i].productgroupcombo;
                                    item.nProductSortType = vlist[i].productsorttype;
                                    item.sRCodeCameraChoice = vlist[i].rcodeCameraChoice;
                                    item.nInvoiceRedrawDelay = vlist[i].invoiceRedrawDelay;
                                    item.nCallPlanRadio = vlist[i].callplanradio;
                                    item.nCallPlanHeaderSort = vlist[i].callplanheadersort;
                                    item.nOrdersSFARadio = vlist[i].ordersfaradio;
                                    item.nNetworkRetryCount = vlist[i].networkRetryCount;
                                    item.nNetworkDelay = vlist[i].networkDelay;
                                    item.sToolbarColor = vlist[i].toolbarColor;
                                    item.sToolbarTextColor = vlist[i].toolbarTextColor;
                                    return (item);
                                }
                            }
                        }
                    }
                }

                return (null);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
                return (null);
            }
        }

        /// <summary>
        /// Returns the cached ID of the current row, or an empty string when the index is past the
        /// end of the list.
        /// </summary>
        public string GetId()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sId);
                }
            }

            return ("");
        }

        /// <summary>
        /// Returns the cached login name, or an empty string when no current row is loaded.
        /// </summary>
        public string GetLoginUserName()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sLoginUserName);
                }
            }

            return ("");
        }

        /// <summary>
        /// sUpdated holds TimeModified as loaded, or the stamp mirrored in by the last save of this
        /// row.
        /// </summary>
        public string GetLastUpdate()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sUpdated);
                }
            }

            return ("");
        }

        /// <summary>
        /// Returns the first-update date as stored text; SetFirstUpdateNow and SetFirstUpdateRaw
        /// are the writers of this field.
        /// </summary>
        public string GetFirstUpdate()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sDateFirstUpdate);
                }
            }

            return ("");
        }

        /// <summary>
        /// Returns the stored address text, or an empty string with no current row.
        /// </summary>
        public string GetPrinterAddress()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sPrinterAddress);
                }
            }

            return ("");
        }

        /// <summary>
        /// Returns the cached flag, which follows the table only after SetCurrentUser,
        /// SetCurrentGivenUser or a reload.
        /// </summary>
        public int GetIsCurrentUser()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nIsCurrentUser);
                }
            }

            return (0);
        }

        /// <summary>
        /// Parses the stored text with uint.Parse. An empty string and a missing row both give 0,
        /// and text such as "3" gives 3. Text that is not a non-negative decimal number within uint
        /// range, or a null value, throws out of this method, since nothing here catches it.
        /// </summary>
        public uint GetRCodeCameraChoice()
        {

            if (m_vPrograms != null && m_vPrograms.Count > m_nCurrentUserIndex)
            {
                if (m_vPrograms[m_nCurrentUserIndex].sRCodeCameraChoice.Length == 0)
                {
                    return 0; // always start at default
                }
                return (uint.Parse(m_vPrograms[m_nCurrentUserIndex].sRCodeCameraChoice));
            }

            return 0; // always start at default
        }

        /// <summary>
        /// Falls back to 800 with no current row, the same value GetInitializedStruct stores.
        /// </summary>
        public int GetInvoiceRedrawDelay()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nInvoiceRedrawDelay);
                }
            }

            return (800);
        }

        /// <summary>
        /// The payment-history choice lives in the nHistoryCombo field.
        /// </summary>
        public int GetPaymentHistorySortCombo()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nHistoryCombo);
                }
            }

            return (0);
        }

        /// <summary>
        /// Returns the product group combo choice, or 0 when no current row is loaded.
        /// </summary>
        public int GetProductGroupCombo()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nProductGroupCombo);
                }
            }

            return (0);
        }

        /// <summary>
        /// Returns the product sort type, or 0 when no current row is loaded.
        /// </summary>
        public int GetProductSortType()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nProductSortType);
                }
            }

            return (0);
        }

        /// <summary>
        /// The fallback text matches the default set in GetInitializedStruct.
        /// </summary>
        public string GetUpdateFrequency()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sUpdateFrequency);
                }
            }

            return ("Use Update Button");
        }

        /// <summary>
        /// Falls back to 1, the same value a new row starts with.
        /// </summary>
        public int GetUpdateOnStartup()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nUpdateOnStartup);
                }
            }

            return (1);
        }

        /// <summary>
        /// Returns the token as cached; it reaches the cache through SetSecurityToken,
        /// SetSecurityTokenUpdatedNow or a reload.
        /// </summary>
        public string GetSavedSecurityToken()
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sSecurityToken);
                }
            }

            return ("");
        }

        /// <summary>
        /// Returns the call plan choice, falling back to 1 as a new row does.
        /// </summary>
        public int GetCallPlanRadio()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nCallPlanRadio);
                }
            }

            return (1); // default is call plan today
        }

        /// <summary>
        /// Returns the orders choice, falling back to 0 as a new row does.
        /// </summary>
        public int GetOrdersSFARadio()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nOrdersSFARadio);
                }
            }

            return (0); // default is Orders from our SQL db
        }

        /// <summary>
        /// Falls back to 20 with no current row, the same value a new row starts with.
        /// </summary>
        public int GetNetworkRetryCount()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nNetworkRetryCount);
                }
            }

            return (20);
        }

        /// <summary>
        /// Falls back to 20 when no row is loaded, while a new row from GetInitializedStruct starts
        /// at 100, or 600 on Android.
        /// </summary>
        public int GetNetworkDelay()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].nNetworkDelay);
                }
            }

            return (20);
        }

        /// <summary>
        /// Returns an empty string, not a color, when no row is loaded, so callers applying it need
        /// to handle that case.
        /// </summary>
        public string GetToolBarColor()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sToolbarColor);
                }
            }

            return ("");
        }

        /// <summary>
        /// Same empty-string fallback as GetToolBarColor.
        /// </summary>
        public string GetToolBarTextColor()
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    return (m_vPrograms[m_nCurrentUserIndex].sToolbarTextColor);
                }
            }

            return ("");
        }

        /// <summary>
        /// Like every plain setter below, this changes only the cached row. Nothing reaches the
        /// table until SetProgram, SetCurrentUser or one of the *UpdatedNow methods copies the row.
        /// With no row at the index, the value is dropped silently.
        /// </summary>
        public void SetLoginUserName(string sLoginUserName)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    // Assignment through the list indexer works only because ProgramStruct is a
                    // class; if it were a struct, this line would not compile.
                    m_vPrograms[m_nCurrentUserIndex].sLoginUserName = sLoginUserName;
                }
            }
        }

        /// <summary>
        /// Stores the text as given, with no date formatting; SetFirstUpdateNow passes it the stamp
        /// it also saves.
        /// </summary>
        public void SetFirstUpdateRaw(string sFirstUpdate)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sDateFirstUpdate = sFirstUpdate;
                }
            }
        }

        // vehicle to hold stops day combobox choice
        public void SetStopsDayCombo(int nDayComboChoice)
        {

            // The list is only read here; the change stays in memory until the next save of this
            // row.
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nStopsDayCombo = nDayComboChoice;
                }
            }
        }

        // vehicle to hold stops sort combobox choice
        public void SetStopsSortCombo(int nSortComboChoice)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nStopsSortCombo = nSortComboChoice;
                }
            }
        }

        // vehicle to hold payment history sort combobox choice
        public void SetPaymentHistorySortCombo(int nHistoryCombo)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nHistoryCombo = nHistoryCombo;
                }
            }
        }

        // vehicle to hold product groups sort combobox choice
        public void SetProductGroupCombo(int nProductGroupComboChoice)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nProductGroupCombo = nProductGroupComboChoice;
                }
            }
        }

        /// <summary>
        /// Formats with "d", so a value like 5 is stored as "5", the plain decimal text
        /// GetRCodeCameraChoice can parse back.
        /// </summary>
        public void SetCurrentRCodeCameraChoice(uint uiFormat)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sRCodeCameraChoice = uiFormat.ToString("d");
                }
            }
        }

        /// <summary>
        /// Stores the string without checking it. Text that is not a decimal uint makes the next
        /// GetRCodeCameraChoice throw.
        /// </summary>
        public void SetCurrentRCodeCameraChoice(string sUIFormat)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sRCodeCameraChoice = sUIFormat;
                }
            }
        }

        /// <summary>
        /// No range check, so zero or negative delays are kept as given.
        /// </summary>
        public void SetInvoiceRedrawDelay(int nRedrawDelay)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nInvoiceRedrawDelay = nRedrawDelay;
                }
            }
        }

        // vehicle to hold Products sort type
        public void SetProductSortType(int nProductSortType)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nProductSortType = nProductSortType;
                }
            }
        }

        // vehicle to hold Update Frequency of how often to update the orders list once we are in the Update Screen
        public void SetUpdateFrequency(string sUpdateFrequency)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sUpdateFrequency = sUpdateFrequency;
                }
            }
        }

        // vehicle to hold Update on Startup flag
        public void SetUpdateOnStartup(int nUpdateOnStartup)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nUpdateOnStartup = nUpdateOnStartup;
                }
            }
        }

        // vehicle to hold the token received from server
        public void SetSecurityToken(string sSecurityToken)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sSecurityToken = sSecurityToken;
                }
            }
        }

        // vehicle to hold the printer address
        public void SetPrinterAddress(string sPrinterAddress)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sPrinterAddress = sPrinterAddress;
                }
            }
        }

        /// <summary>
        /// Sets only the current row's flag. SetCurrentUser and SetCurrentGivenUser also clear the
        /// flag on the other rows.
        /// </summary>
        public void SetIsCurrentUser(int nIsCurrentUser)
        {

            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nIsCurrentUser = nIsCurrentUser;
                }
            }
        }

        public void SetCallPlanRadio(int nCallPlanRadio)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nCallPlanRadio = nCallPlanRadio;
                }
            }
        }

        /// <summary>
        /// Unlike most fields, this one has no getter here; it is read back only through
        /// GetCurrentUser or written out by CopyInAllValues.
        /// </summary>
        public void SetCallPlanHeaderSort(int nCallPlanHeaderSort)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nCallPlanHeaderSort = nCallPlanHeaderSort;
                }
            }
        }

        public void SetOrdersSFARadio(int nOrdersSFARadio)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nOrdersSFARadio = nOrdersSFARadio;
                }
            }
        }

        public void SetNetworkRetryCount(int nNetworkRetryCount)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nNetworkRetryCount = nNetworkRetryCount;
                }
            }
        }
        public void SetNetworkDelay(int nNetworkDelay)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].nNetworkDelay = nNetworkDelay;
                }
            }
        }
        public void SetToolBarColor(string sToolBarColor)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sToolbarColor = sToolBarColor;
                }
            }
        }

        public void SetToolBarTextColor(string sToolBarTextColor)
        {
            if (m_vPrograms != null)
            {
                if (m_vPrograms.Count > m_nCurrentUserIndex)
                {
                    m_vPrograms[m_nCurrentUserIndex].sToolbarTextColor = sToolBarTextColor;
                }
            }
        }

        /// <summary>
        /// An empty stamp is replaced by CurrentDateInUTC before SetProgram saves. A null stamp
        /// throws on Length and is logged, so nothing is saved.
        /// </summary>
        public void SetProgramNow(string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                SetProgram(dtString);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Unlike its neighbours, it has no try block: a null sDateStamp throws to the caller,
        /// while errors inside SetProgramUpdated are logged there.
        /// </summary>
        public void SetProgramUpdatedNow(string sGUID, string sDateStamp)
        {
            if (sDateStamp.Length == 0)
            {
                string dtString = Radius360XGlobal.CurrentDateInUTC();
                SetProgramUpdated(sGUID, dtString);
            }
            else // the caller sends in utc date
            {
                SetProgramUpdated(sGUID, sDateStamp);
            }
        }

        /// <summary>
        /// Makes the flags agree with m_nCurrentUserIndex: the row at that index gets 1 and every
        /// other row gets 0. Each row is saved with its own ID and existing sUpdated, so this pass
        /// changes no timestamp. With the index past the end, every row is saved with 0.
        /// </summary>
        public void SetCurrentUser()
        {
            try
            {
                if (m_vPrograms != null)
                {
                    if (m_vPrograms.Count > 0)
                    {
                        for (int i = 0; i < m_vPrograms.Count; i++)
                        {
                            var item = new ProgramStruct();
                            if (i == m_nCurrentUserIndex)
                            {
                                m_vPrograms[i].nIsCurrentUser = 1;
                            }
                            else
                            {
                                m_vPrograms[i].nIsCurrentUser = 0;
                            }

                            UserProgram dmi = new UserProgram();
                            // Passing the row's own sUpdated as the stamp keeps TimeModified
                            // unchanged in the saved copy.
                            CopyInAllValues(ref dmi, m_vPrograms[i].sId, m_vPrograms[i].sUpdated, i);
                            MainLib.ProgramDB.SaveItem(dmi);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Chooses the current row by login name instead of by index. Matching rows get flag 1 and
        /// become the current index, the last match winning, and all other rows get 0. If no row
        /// matches, every flag is saved as 0 while m_nCurrentUserIndex keeps its old value.
        /// </summary>
        public void SetCurrentGivenUser(string sLoginName)
        {
            try
            {
				if (m_vPrograms != null)
				{
					if (m_vPrograms.Count > 0)
					{
						for (int i = 0; i < m_vPrograms.Count; i++)
						{
							var item = new ProgramStruct();
							// A cached row with a null login name throws here; the catch logs it,
							// and rows already saved in this loop keep their new flags.
							if (m_vPrograms[i].sLoginUserName.Equals(sLoginName))
							{
								m_vPrograms[i].nIsCurrentUser = 1;
								m_nCurrentUserIndex = i;
							}
							else
							{
								m_vPrograms[i].nIsCurrentUser = 0;
							}

							UserProgram dmi = new UserProgram();
							// Each row keeps its own ID and existing stamp, so only the flag
							// changes in the table.
							CopyInAllValues(ref dmi, m_vPrograms[i].sId, m_vPrograms[i].sUpdated, i);
							MainLib.ProgramDB.SaveItem(dmi);
						}
					}
				}
			}
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Fills dmi from the cached row at nIndex, except that ID comes from sGUID and
        /// TimeModified from dtString, which lets callers save under an ID and stamp other than the
        /// cached ones. Passing by ref makes the assignments reach the caller's variable whether
        /// UserProgram is a class or a struct. When nIndex is past the end nothing is assigned, and
        /// callers still save dmi as constructed.
        /// </summary>
        private void CopyInAllValues(ref UserProgram dmi, string sGUID, string dtString, int nIndex)
        {
            try
            {
                if (m_vPrograms != null)
                {
                    if (m_vPrograms.Count > nIndex)
                    {
                        dmi.ID = sGUID;
                        dmi.loginusername = m_vPrograms[nIndex].sLoginUserName;
                        dmi.stopsdaycombo = m_vPrograms[nIndex].nStopsDayCombo;
                        dmi.stopssortcombo = m_vPrograms[nIndex].nStopsSortCombo;
                        dmi.historycombo = m_vPrograms[nIndex].nHistoryCombo;
                        dmi.productgroupcombo = m_vPrograms[nIndex].nProductGroupCombo;
                        dmi.securitytoken = m_vPrograms[nIndex].sSecurityToken;
                        dmi.DateFirstUpdate = m_vPrograms[nIndex].sDateFirstUpdate;
                        dmi.productsorttype = m_vPrograms[nIndex].nProductSortType;
                        dmi.UpdateFrequency = m_vPrograms[nIndex].sUpdateFrequency;
                        dmi.UpdateOnStartup = m_vPrograms[nIndex].nUpdateOnStartup;
                        dmi.printeraddress = m_vPrograms[nIndex].sPrinterAddress;
                        dmi.iscurrentuser = m_vPrograms[nIndex].nIsCurrentUser;
                        dmi.rcodeCameraChoice = m_vPrograms[nIndex].sRCodeCameraChoice;
                        dmi.invoiceRedrawDelay = m_vPrograms[nIndex].nInvoiceRedrawDelay;
                        dmi.TimeModified = dtString;
                        dmi.callplanradio = m_vPrograms[nIndex].nCallPlanRadio;
                        dmi.callplanheadersort = m_vPrograms[nIndex].nCallPlanHeaderSort;
                        dmi.ordersfaradio = m_vPrograms[nIndex].nOrdersSFARadio;
                        dmi.networkRetryCount = m_vPrograms[nIndex].nNetworkRetryCount;
                        dmi.networkDelay = m_vPrograms[nIndex].nNetworkDelay;
                        dmi.toolbarColor = m_vPrograms[nIndex].sToolbarColor;
                        dmi.toolbarTextColor = m_vPrograms[nIndex].sToolbarTextColor;
                        dmi.ServerName = m_vPrograms[nIndex].sServerName;
                        dmi.SFATemplate = m_vPrograms[nIndex].sSFATemplate;
                        dmi.MemberId = m_vPrograms[nIndex].sMemberId;
                        dmi.StartSyncDate = m_vPrograms[nIndex].sStartSyncDate;
                        dmi.EndSyncDate = m_vPrograms[nIndex].sEndSyncDate;
                        dmi.HostName = m_vPrograms[nIndex].sHostName;
                        dmi.SFTPUserName = m_vPrograms[nIndex].sSFTPUserName;
                        dmi.SFTPPassword = m_vPrograms[nIndex].sSFTPPassword;
                        dmi.SFTPPORT = m_vPrograms[nIndex].sSFTPPORT;
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// An empty stamp becomes CurrentDateInUTC, an empty table makes the call a no-op, and the
        /// final save uses the caller's sGUID rather than the cached sId. The name is changed in
        /// the cache before SetCurrentUser runs, so that pass already saves the new name under the
        /// cached ID.
        /// </summary>
        public void SetUserGUIDUpdatedNow(string sGUID, string sLoginUserName, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                // The guard counts table rows; with none, neither the cache nor the table is
                // touched, not even the in-memory name.
                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetLoginUserName(sLoginUserName);
                    // This rewrites every row's current-user flag first, so the save below keeps
                    // the new timestamp.
                    SetCurrentUser();
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            // Name and stamp go into the cache after the save so it matches what
                            // was written; the name was already set above.
                            m_vPrograms[m_nCurrentUserIndex].sLoginUserName = sLoginUserName;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// The setter changes the cached row first so that CopyInAllValues carries the new choice
        /// into the saved UserProgram. Swapping those two calls would save the old value with the
        /// new stamp.
        /// </summary>
        public void SetStopsDayComboUpdatedNow(string sGUID, int nDayComboChoice, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                // With an empty table the choice is not stored anywhere, not even in the cache.
                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetStopsDayCombo(nDayComboChoice);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nStopsDayCombo = nDayComboChoice;
                            // Mirroring the stamp keeps GetLastUpdate equal to the TimeModified
                            // just saved.
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Uses the string overload of the setter, so the value is saved without parsing and has to
        /// be decimal text for GetRCodeCameraChoice to read it back.
        /// </summary>
        public void SetRCodeCameraChoiceUpdatedNow(string sGUID, string sRCodeCameraChoice, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetCurrentRCodeCameraChoice(sRCodeCameraChoice);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sRCodeCameraChoice = sRCodeCameraChoice;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }
        /// <summary>
        /// Stores the stops sort choice in the cached row, then saves the row under sGUID with the
        /// stamp.
        /// </summary>
        public void SetStopsSortComboUpdatedNow(string sGUID, int nSortComboChoice, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetStopsSortCombo(nSortComboChoice);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nStopsSortCombo = nSortComboChoice;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// The chosen frequency text is saved as given; GetUpdateFrequency returns it unchanged.
        /// </summary>
        public void SetUpdateFrequencyUpdatedNow(string sGUID, string sUpdateFrequencySelected, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetUpdateFrequency(sUpdateFrequencySelected);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sUpdateFrequency = sUpdateFrequencySelected;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Writes the payment-history choice into nHistoryCombo, the same field
        /// GetPaymentHistorySortCombo reads.
        /// </summary>
        public void SetPaymentHistoryComboUpdatedNow(string sGUID, int nHistoryComboChoice, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetPaymentHistorySortCombo(nHistoryComboChoice);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);
                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nHistoryCombo = nHistoryComboChoice;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Same sequence for the product group combo; an empty table leaves even the cached value
        /// unchanged.
        /// </summary>
        public void SetProductGroupComboUpdateNow(string sGUID, int nProductGroupComboChoice, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetProductGroupCombo(nProductGroupComboChoice);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nProductGroupCombo = nProductGroupComboChoice;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// The delay is stored without a range check, so zero or negative values are saved as
        /// given.
        /// </summary>
        public void SetInvoiceRedrawDelayUpdatedNow(string sGUID, int nInvoiceRedrawDelay, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetInvoiceRedrawDelay(nInvoiceRedrawDelay);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nInvoiceRedrawDelay = nInvoiceRedrawDelay;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// The retry count is saved as given. The getter's fallback of 20 applies only when no row
        /// is loaded, never in place of a stored value.
        /// </summary>
        public void SetNetworkRetryCountUpdatedNow(string sGUID, int nNetworkRetryCount, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetNetworkRetryCount(nNetworkRetryCount);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nNetworkRetryCount = nNetworkRetryCount;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Stores the delay in the cached row before the copy so the saved UserProgram carries it.
        /// </summary>
        public void SetNetworkDelayUpdatedNow(string sGUID, int nNetworkDelay, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetNetworkDelay(nNetworkDelay);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nNetworkDelay = nNetworkDelay;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Stores the product sort choice, then saves and stamps the current row.
        /// </summary>
        public void SetProductSortTypeUpdatedNow(string sGUID, int nProductSortChoice, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetProductSortType(nProductSortChoice);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nProductSortType = nProductSortChoice;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// The token goes into the cached row first, then into the saved copy under sGUID with the
        /// new stamp.
        /// </summary>
        public void SetSecurityTokenUpdatedNow(string sGUID, string sSecurityToken, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetSecurityToken(sSecurityToken);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sSecurityToken = sSecurityToken;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// The address text is saved as given; no format is checked here.
        /// </summary>
        public void SetPrinterAddressUpdatedNow(string sGUID, string sPrinterAddress, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetPrinterAddress(sPrinterAddress);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);
                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sPrinterAddress = sPrinterAddress;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Stores the call plan choice and stamps the row, following the same order as the other
        /// *UpdatedNow methods.
        /// </summary>
        public void SetCallPlanRadioUpdatedNow(string sGUID, int nCallPlanRadio, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetCallPlanRadio(nCallPlanRadio);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);
                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nCallPlanRadio = nCallPlanRadio;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// This is the only writer of nCallPlanHeaderSort that also persists it.
        /// </summary>
        public void SetCallPlanHeaderSortUpdatedNow(string sGUID, int nCallPlanHeaderSort, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetCallPlanHeaderSort(nCallPlanHeaderSort);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);
                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nCallPlanHeaderSort = nCallPlanHeaderSort;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Stores the orders choice, saves under sGUID, then mirrors the stamp into the cache.
        /// </summary>
        public void SetOrdersSFARadioUpdatedNow(string sGUID, int nOrdersSFARadio, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetOrdersSFARadio(nOrdersSFARadio);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);
                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].nOrdersSFARadio = nOrdersSFARadio;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Runs SetCurrentGivenUser first, which saves every row with its old stamp. It then saves
        /// the current row again with dtString, so only that row's TimeModified changes. The second
        /// save uses the cached sId and is skipped when that ID is empty; the cache gets the new
        /// stamp either way.
        /// </summary>
        public void SetCurrentGivenUserUpdatedNow(string sDateStamp, string sLoginName)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                SetCurrentGivenUser(sLoginName);

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    string sId = "";
                    // This indexes before the bounds check below. With the index past the end it
                    // throws, the catch logs it, and no stamp is applied; a null sId throws the
                    // same way.
                    if (m_vPrograms[m_nCurrentUserIndex].sId.Length > 0)
                    {
                        sId = m_vPrograms[m_nCurrentUserIndex].sId;
                        CopyInAllValues(ref dmi, sId, dtString, m_nCurrentUserIndex);
                        MainLib.ProgramDB.SaveItem(dmi);
                    }

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Same two-step sequence as SetCurrentGivenUserUpdatedNow, but it keeps
        /// m_nCurrentUserIndex as it is and only rewrites the flags around it.
        /// </summary>
        public void SetCurrentUserUpdatedNow(string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                SetCurrentUser();

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    string sId = "";
                    // As in SetCurrentGivenUserUpdatedNow, an index past the end throws here and
                    // is logged, leaving the flags already saved by SetCurrentUser in place.
                    if (m_vPrograms[m_nCurrentUserIndex].sId.Length > 0)
                    {
                        sId = m_vPrograms[m_nCurrentUserIndex].sId;
                        CopyInAllValues(ref dmi, sId, dtString, m_nCurrentUserIndex);
                        MainLib.ProgramDB.SaveItem(dmi);
                    }

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Stamps both the first-update date and the modified time with one value. Example: with an
        /// empty sDateStamp, both fields get the single value CurrentDateInUTC returned, so
        /// GetFirstUpdate and GetLastUpdate match afterwards.
        /// </summary>
        public void SetFirstUpdateNow(string sGUID, string sDateStamp)
        {
            string dtString = sDateStamp;

            try
            {
                if (sDateStamp.Length == 0)
                {
                    dtString = Radius360XGlobal.CurrentDateInUTC();
                }

                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    SetFirstUpdateRaw(dtString);
                    CopyInAllValues(ref dmi, sGUID, dtString, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);

                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sDateFirstUpdate = dtString;
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = dtString;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Saves the current row under its cached sId, with sLastUpdate as its modified time. With
        /// an empty table the ID is forced empty and the save still runs; if the list also has no
        /// row at the index, the UserProgram is saved as constructed. With rows in the table but no
        /// cached row at the index, it returns without saving.
        /// </summary>
        public void SetProgram(string sLastUpdate)
        {
            try
            {
                UserProgram dmi = new UserProgram();
                int nCount = MainLib.ProgramDB.GetCount();
                string sId = "";

                if (m_vPrograms == null)
                {
                    m_vPrograms = new List<ProgramStruct>();
                }

                // An empty table means the row is saved without an ID even when the cached row
                // carries one.
                if (nCount == 0)
                {
                    sId = "";
                }
                else
                {
                    if (m_vPrograms == null)
                    {
                        return;
                    }
                    // Stops before any save when the table has rows but the cache has none at the
                    // index.
                    if (m_vPrograms.Count <= m_nCurrentUserIndex)
                    {
                        return;
                    }
                    if (m_vPrograms.Count > m_nCurrentUserIndex)
                    {
                        sId = m_vPrograms[m_nCurrentUserIndex].sId;
                    }
                }

                CopyInAllValues(ref dmi, sId, sLastUpdate, m_nCurrentUserIndex);
                MainLib.ProgramDB.SaveItem(dmi);
                if (m_vPrograms != null)
                {
                    if (m_vPrograms.Count > m_nCurrentUserIndex)
                    {
                        // Mirrors the stamp only when a cached row exists at the index.
                        m_vPrograms[m_nCurrentUserIndex].sUpdated = sLastUpdate;
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// Saves the current cached row under the caller's sGUID with sLastUpdate. An empty table
        /// makes it a no-op, while a missing cached row at the index still leads to saving a
        /// UserProgram with only its constructed values.
        /// </summary>
        public void SetProgramUpdated(string sGUID, string sLastUpdate)
        {
            try
            {
                int nCount = MainLib.ProgramDB.GetCount();
                if (nCount > 0)
                {
                    UserProgram dmi = new UserProgram();
                    CopyInAllValues(ref dmi, sGUID, sLastUpdate, m_nCurrentUserIndex);
                    MainLib.ProgramDB.SaveItem(dmi);
                    if (m_vPrograms != null)
                    {
                        if (m_vPrograms.Count > m_nCurrentUserIndex)
                        {
                            m_vPrograms[m_nCurrentUserIndex].sUpdated = sLastUpdate;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodInfo.GetCurrentMethod().DeclaringType.Name, MethodInfo.GetCurrentMethod().Name, "");
            }
        }

        /// <summary>
        /// A class despite the name, so list entries are shared references: setters change them in
        /// place, and GetCurrentUser hands out the same object. Each field mirrors one UserProgram
        /// column, copied in by FillInProgramData and written back by CopyInAllValues.
        /// </summary>
        public class ProgramStruct
        {
            /// <summary>
            /// Row ID as loaded; the *UpdatedNow methods save under a caller-given sGUID instead of
            /// this value.
            /// </summary>
            public string sId;
            public string sLoginUserName;
            public int nStopsDayCombo;
            public int nStopsSortCombo;
            public int nHistoryCombo;
            public int nProductGroupCombo;
            public string sSecurityToken;
            public string sDateFirstUpdate;
            public int nProductSortType;
            public string sUpdateFrequency;
            public int nUpdateOnStartup;
            public string sPrinterAddress;
            /// <summary>
            /// 1 marks the current login and 0 the others. FillInProgramData's flag pass picks the
            /// last row holding 1.
            /// </summary>
            public int nIsCurrentUser;
            /// <summary>
            /// Decimal text of an unsigned number, parsed by GetRCodeCameraChoice; an empty string
            /// reads as 0.
            /// </summary>
            public string sRCodeCameraChoice;
            public int nInvoiceRedrawDelay;
            /// <summary>
            /// The last modified stamp. Saves pass it, or a newer stamp, as TimeModified.
            /// </summary>
            public string sUpdated;
            public int nCallPlanRadio;
            public int nCallPlanHeaderSort;
            public int nOrdersSFARadio;
            public int nNetworkRetryCount;
            public int nNetworkDelay;
            public string sToolbarColor;
            public string sToolbarTextColor;
            /// <summary>
            /// These server, sync and SFTP fields are filled only by FillInProgramData and written
            /// back only by CopyInAllValues; no getter or setter here touches them.
            /// </summary>
            public string sServerName;
            public string sSFATemplate;
            public string sMemberId;
            public string sStartSyncDate;
            public string sEndSyncDate;
            public string sHostName;
            public string sSFTPPassword;
            public string sSFTPUserName;
            public string sSFTPPORT;
        }
    }
}
