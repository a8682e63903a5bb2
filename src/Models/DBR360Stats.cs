using System.Reflection;
using BelraTro.Services;

namespace BelraTro.Models
{
	/// <summary>
	/// Wraps a single r360stats record for the signed-in account and reads and writes its fields
	/// through one cached instance, m_rStats.
	/// </summary>
	public class DBR360Stats
	{
		r360stats m_rStats;
		public DBR360Stats()
		{
			initVars();
		}

		/// <summary>
		/// Every string field is set to an empty string so that Length and CompareTo calls
		/// elsewhere do not throw on a fresh record.
		/// </summary>
		void initVars()
		{
			m_rStats = new r360stats();
			m_rStats.checks_payable_to = "";
			m_rStats.city = "";
			m_rStats.country = "";
			m_rStats.fax = "";
			m_rStats.icon = "";
			m_rStats.iconlarge = "";
			m_rStats.ID = "";
			m_rStats.LoginUserName = "";
			m_rStats.name = "";
			m_rStats.phone = "";
			m_rStats.programid = "";
			m_rStats.remit_city = "";
			m_rStats.remit_country = "";
			m_rStats.remit_name = "";
			m_rStats.remit_state = "";
			m_rStats.remit_street_address = "";
			m_rStats.remit_zip = "";
			m_rStats.RotationCountWeeks = 0;
			m_rStats.RotationStartUtc = "";
			m_rStats.SequenceNumber = 0;
			m_rStats.state = "";
			m_rStats.street_address = "";
			m_rStats.TerritoryPrefix = "";
			m_rStats.TimeModified = "";
			m_rStats.user = "";
			m_rStats.userguid = "";
			m_rStats.web_url = "";
			m_rStats.zip = "";

		} // void initVars()


		/// <summary>
		/// Returns 1 when the record for sLoginUserName is cached or was looked up and found. In
		/// every other case the cache is reset and 0 is returned.
		/// </summary>
		public int GetCountUsers(string sLoginUserName)
		{
			try
			{
				if (m_rStats != null && m_rStats.LoginUserName != null && m_rStats.LoginUserName.CompareTo(sLoginUserName) == 0)
				{
					return 1;
				}
				// The lookup runs only when the cached login differs.
				if (m_rStats != null && m_rStats.LoginUserName != null && m_rStats.LoginUserName.CompareTo(sLoginUserName) != 0)
				{
					
					List<r360stats> users = MainLib.r360statsDB.GetItemsFromIdOfField("LoginUserName", sLoginUserName);
					if (users != null)
					{
						if (users.Count > 0)
						{
							m_rStats = users[0];
						}
					} // if (users != null)
					if (m_rStats == null)
					{
						initVars();
						return 0;
					}
					// When no row matched, m_rStats still holds the previous, different login, so
					// this test fails and the cache is cleared below.
					if (m_rStats.LoginUserName.CompareTo(sLoginUserName) == 0)
					{
						return 1;
					}

				} // if (m_rStats->LoginUserName != sLoginUserName)


				initVars();
				return 0;

			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

			return 0;

		} // int DBR360Stats::GetCountUsers()


		// when the override is set, this returns the first one
		public bool FillFirstOrDefault(bool bAcknowledgeOverride)
		{
			try
			{
				if (bAcknowledgeOverride == true)
				{
					List<r360stats> users = MainLib.r360statsDB.GetItems();
					if (users != null)
					{
						if (users.Count > 0)
						{
							r360stats rActiveStat = users[0];
							if (rActiveStat != null)
							{
								m_rStats = rActiveStat;
								return true;
							}

						} // if (users.Count() > 0)

					} // if (users != null)

				} // if (bAcknowledgeOverride == true)

				return false;

			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

			return false;

		} // bool DBR360Stats::FillFirstOrDefault()





		/// <summary>
		/// Swaps in the stored row for sLoginUserName when the cached login differs. If no row
		/// matches, the previous record stays cached, so callers must compare LoginUserName again
		/// before they write.
		/// </summary>
		public void FillInUserData(string sLoginUserName)
		{
			try
			{
				r360stats pItem = null;

				if (m_rStats.LoginUserName != null && m_rStats.LoginUserName.CompareTo(sLoginUserName) != 0)
				{
					List<r360stats> users = MainLib.r360statsDB.GetItemsFromIdOfField("LoginUserName", sLoginUserName);
					if (users != null)
					{
						if (users.Count > 0)
						{
							pItem = users[0];
						}
					} // if (users != null)

					if (pItem != null)
					{
						m_rStats = pItem;
					}
				} // if (m_rStats.GetLoginUserName() != sLoginUserName)

			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

		} // void DBR360Stats::FillInUserData(const CString& sLoginUserName)


		/// <summary>
		/// Throws when user is empty or not numeric, and that includes a freshly initialised
		/// record. No exception is caught here.
		/// </summary>
		public int GetUserId()
		{
			return int.Parse(m_rStats.user);
		} // int GetUserId()

		public string GetLoginUserName()
		{
			return m_rStats.LoginUserName;
		} // CString GetLoginUserName()


		public string GetUserGUID()
		{
			return m_rStats.userguid;
		} // CString GetUserGUID()


		public string GetProgramGUID()
		{
			return m_rStats.programid;
		} // CString GetProgramGUID()


		public string GetLastUpdate()
		{
			return m_rStats.TimeModified;
		} // CString GetLastUpdate()

		public string GetChecksPayableTo()
		{
			return m_rStats.checks_payable_to;
		} // CString GetChecksPayableTo()


		public string GetName()
		{
			return m_rStats.name;
		} // CString GetName()


		public string GetIcon()
		{
			return m_rStats.icon;
		} // CString GetIcon()


		public string GetIconLarge()
		{
			return m_rStats.iconlarge;
		} // CString GetIconLarge()


		public string GetStreetAddress()
		{
			return m_rStats.street_address;
		} // CString GetStreetAddress()


		public string GetCity()
		{
			return m_rStats.city;
		} // CString GetCity()


		public string GetState()
		{
			return m_rStats.state;
		} // CString GetState()


		public string GetCountry()
		{
			return m_rStats.country;
		} // CString GetCountry()


		public string GetZip()
		{
			return m_rStats.zip;
		} // CString GetZip()


		public string GetPhone()
		{
			return m_rStats.phone;
		} // CString GetPhone()


		public string GetFaxNumber()
		{
			return m_rStats.fax;
		} // CString GetFaxNumber()


		public string GetWebUrl()
		{
			return m_rStats.web_url;
		} // CString GetWebUrl()


		public string GetTerritoryPrefix()
		{
			return m_rStats.TerritoryPrefix;
		} // CString GetTerritoryPrefix()


		public string GetRemitName()
		{
			return m_rStats.remit_name;
		} // CString GetRemitName()


		public string GetRemitStreetAddress()
		{
			return m_rStats.remit_street_address;
		} // CString GetRemitStreetAddress()


		public string GetRemitCity()
		{
			return m_rStats.remit_city;
		} // CString GetRemitCity()


		public string GetRemitState()
		{
			return m_rStats.remit_state;
		} // CString GetRemitState()


		public string GetRemitCountry()
		{
			return m_rStats.remit_country;
		} // CString GetRemitCountry()


		public string GetRemitZip()
		{
			return m_rStats.remit_zip;
		} // CString GetRemitZip()

		public int GetSequenceNumber()
		{
			return m_rStats.SequenceNumber;
		} // int GetSequenceNumber()


		public string GetRotationStartUtc()
		{
			return m_rStats.RotationStartUtc;
		} // CString GetRotationStartUtc()
		public int GetRotationCountWeeks()
		{
			return m_rStats.RotationCountWeeks;
		} // int GetRotationCountWeeks()



		public void SetChecksPayableTo(string sChecksPayableTo)
		{
			m_rStats.checks_payable_to = sChecksPayableTo;
		} // void SetChecksPayableTo(const CString& sChecksPayableTo)


		public void SetName(string sName)
		{
			m_rStats.name = sName;
		} // void SetName(const CString& sName)


		public void SetIcon(string sIcon)
		{
			m_rStats.icon = sIcon;
		} // void SetIcon(const CString& sIcon)


		public void SetIconLarge(string sIconLarge)
		{
			m_rStats.iconlarge = sIconLarge;
		} // void SetIconLarge(const CString& sIconLarge)


		public void SetStreetAddress(string sStreetAddress)
		{
			m_rStats.street_address = sStreetAddress;
		} // void SetStreetAddress(const CString& sStreetAddress)


		public void SetCity(string sCity)
		{
			m_rStats.city = sCity;
		} // void SetCity(const CString& sCity)


		public void SetState(string sState)
		{
			m_rStats.state = sState;
		} // void SetState(const CString& sState)


		public void SetCountry(string sCountry)
		{
			m_rStats.country = sCountry;
		} // void SetCountry(const CString& sCountry)


		public void SetZip(string sZip)
		{
			m_rStats.zip = sZip;
		} // void SetZip(const CString& sZip)


		public void SetPhone(string sPhone)
		{
			m_rStats.phone = sPhone;
		} // void SetPhone(const CString& sPhone)


		public void SetFaxNumber(string sFax)
		{
			m_rStats.fax = sFax;
		} // void SetFaxNumber(const CString& sFax)


		public void SetWebUrl(string sWebUrl)
		{
			m_rStats.web_url = sWebUrl;
		} // void SetWebUrl(const CString& sWebUrl)


		public void SetTerritoryPrefix(string sTerritoryPrefix)
		{
			m_rStats.TerritoryPrefix = sTerritoryPrefix;
		} // void SetTerritoryPrefix(const CString& sTerritoryPrefix)


		public void SetSequenceNumber(int nSequenceNumber)
		{
			m_rStats.SequenceNumber = nSequenceNumber;
		} // void SetSequenceNumber(int m_nSequenceNumber)


		public void SetRotationStartUtc(string sRotationStartUtc)
		{
			m_rStats.RotationStartUtc = sRotationStartUtc;
		} // void SetRotationStartUtc(const CString& sRotationStartUtc)


		public void SetRotationCountWeeks(int nRotationCountWeeks)
		{
			m_rStats.RotationCountWeeks = nRotationCountWeeks;
		} // void SetRotationCountWeeks(int nRotationCountWeeks)


		public void SetRemitName(string sName)
		{
			m_rStats.remit_name = sName;

		} // void SetRemitName(const CString& sName)


		public void SetRemitStreetAddress(string sStreetAddress)
		{
			m_rStats.remit_street_address = sStreetAddress;

		} // void SetRemitStreetAddress(const CString& sStreetAddress)


		public void SetRemitCity(string sCity)
		{
			m_rStats.remit_city = sCity;

		} // void SetRemitCity(const CString& sCity)


		public void SetRemitState(string sState)
		{
			m_rStats.remit_state = sState;

		} // void SetRemitState(const CString& sState)


		public void SetRemitCountry(string sCountry)
		{
			m_rStats.remit_country = sCountry;

		} // void SetRemitCountry(const CString& sCountry)


		public void SetRemitZip(string sZip)
		{
			m_rStats.remit_zip = sZip;

		} // void SetRemitZip(const CString& sZip)



		/// <summary>
		/// An empty sDateStamp means the current time from FormulateDate is used. A null sDateStamp
		/// throws and is logged.
		/// </summary>
		public void Set1UserNow(string sLoginUserName, string sGUIDUser, string sDateStamp)
		{
			try
			{
				if(sDateStamp.Length == 0)
				{
					string currDate = Radius360XGlobal.FormulateDate();
					Set1User(sLoginUserName, sGUIDUser, currDate);
				}
				else
				{
					Set1User(sLoginUserName, sGUIDUser, sDateStamp);
				}
			}
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

		} // void Set1UserNow()


		/// <summary>
		/// A null sDateStamp throws here, and nothing catches it in this method.
		/// </summary>
		public void Set1UserUpdatedNow(string sLoginUserName, string sDateStamp)
		{
			if (sDateStamp.Length == 0)
			{
				string currDate = Radius360XGlobal.FormulateDate();
				Set1UserUpdated(sLoginUserName, currDate);

			} // if(sDateStamp.GetLength() == 0)
			else
			{
				Set1UserUpdated(sLoginUserName, sDateStamp);
			}
		} // void Set1UserUpdatedNow(const CString& sLoginUserName, const CString& sDateStamp = _T(""))


		public void Set1UserProgramGUIDUpdatedNow(string sLoginUserName, string sProgramId, string sDateStamp)
		{
			if (sDateStamp.Length == 0)
			{
				string currDate = Radius360XGlobal.FormulateDate();
				Set1UserProgramUpdated(sLoginUserName, sProgramId, currDate);

			} // if(sDateStamp.GetLength() == 0)
			else
			{
				Set1UserProgramUpdated(sLoginUserName, sProgramId, sDateStamp);
			}
		} // void Set1UserProgramGUIDUpdatedNow(const CString& sLoginUserName, const CString& sProgramId, const CString& sDateStamp = _T(""))

		/// <summary>
		/// The server fetch and the save run later on the main thread. This method returns before
		/// m_rStats is replaced, and exceptions inside the lambda are not caught by this try block.
		/// </summary>
		public void Set1User(string sLoginUserName, string sGUIDUser, string sLastUpdate)
		{
			try
			{
				if (sLoginUserName != null && sLoginUserName.Length > 0)
				{
					FillInUserData(sLoginUserName);

					Device.BeginInvokeOnMainThread(async () =>
					{
						r360stats clientData = await HttpService.GetClientDeatil(m_rStats);
						// The whole cached record is replaced with the server's copy. The login
						// name, GUID and timestamp below are then laid over it before the save.
						m_rStats = clientData;
						m_rStats.LoginUserName = sLoginUserName;
						if (sGUIDUser == null)
						{
							m_rStats.userguid = "";
						}
						else
						{
							m_rStats.userguid = sGUIDUser;
						}
						m_rStats.TimeModified = sLastUpdate;

						MainLib.r360statsDB.SaveItem(m_rStats);
					});

				} // if (sLoginUserName != null && sLoginUserName.GetLength() > 0)

			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

		} // void Set1User(const CString& sLoginUserName, const CString& sGUIDUser, const CString& sLastUpdate)

		public void Set1UserUpdated(string sLoginUserName, string sLastUpdate)
		{
			try
			{
				if (sLoginUserName != null && sLoginUserName.Length > 0)
				{
					FillInUserData(sLoginUserName);

					// FillInUserData can leave a different user's record cached, so the save is
					// skipped unless the names really match.
					if (m_rStats.LoginUserName.CompareTo(sLoginUserName) == 0)
					{
						m_rStats.TimeModified = sLastUpdate;

						MainLib.r360statsDB.SaveItem(m_rStats);

					} // if(m_rStats->LoginUserName == sLoginUserName)

				} // if (sLoginUserName != null && sLoginUserName.GetLength() > 0)

			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

		} // void Set1UserUpdated(const CString& sLoginUserName, const CString& sLastUpdate)


		public void Set1UserProgramUpdated(string sLoginUserName, string sProgramId, string sLastUpdate)
		{
			try
			{
				if (sLoginUserName != null && sLoginUserName.Length > 0)
				{
					FillInUserData(sLoginUserName);

					if (m_rStats.LoginUserName.CompareTo(sLoginUserName) == 0)
					{
						m_rStats.programid = sProgramId;
						m_rStats.TimeModified = sLastUpdate;

						MainLib.r360statsDB.SaveItem(m_rStats);

					} // if(m_rStats->LoginUserName == sLoginUserName)

				} // if (sLoginUserName != null && sLoginUserName.GetLength() > 0)

			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

		} // void Set1UserProgramUpdated(const CString& sLoginUserName, const CString& sProgramId, const CString& sLastUpdate)


		/// <summary>
		/// The returned number has the form prefix, a dash, then the sequence padded to six digits.
		/// For example, prefix "T5" with sequence 42 gives "T5-000042".
		/// </summary>
		public string GetNextInvoiceNumber()
		{
			try
			{
				string pReturnValue = "";
				bool bWriteTerritoryPrefix = false;

				// An empty prefix marks the record to be saved at the end of the method.
				if (m_rStats.TerritoryPrefix.Length < 1)
				{
					bWriteTerritoryPrefix = true;
				}

				List<SalesRep> repInfo = MainLib.SalesRepDB.GetItems();

				int repPos = 0;
				// This loop has an empty body, so repPos always finishes equal to repInfo.Count.
				for (repPos = 0; repPos < repInfo.Count; repPos++)
				{

				} // for (int repPos = 0; repPos < repInfo.GetCount(); repPos++)

				Logger.LogInfo("DBR360Stats", "GetNextInvoiceNumber m_sTerritoryPrefix={0} m_nSequenceNumber={1}", m_rStats.TerritoryPrefix, m_rStats.SequenceNumber);
				pReturnValue = m_rStats.TerritoryPrefix;
				pReturnValue += "-";
				pReturnValue += m_rStats.SequenceNumber.ToString().PadLeft(6, '0');

				// Orders are sorted as strings, so the highest order number is the highest
				// lexically, not numerically.
				IOrderedEnumerable<SalesOrder> doc = MainLib.SalesOrderDB.GetItems().OrderByDescending(x => x.RadiusOrderNumber);

				if (doc != null && doc.Count() > 0)
				{
					SalesOrder rDoc = doc.FirstOrDefault();
					if (rDoc != null)
					{
						try
						{
							// Takes the last six characters of the newest order number. A number
							// shorter than six characters throws, and the catch below logs
							// it.
							string s4_digit = rDoc.RadiusOrderNumber.Substring(rDoc.RadiusOrderNumber.Length - 6);

							if (s4_digit.Length > 1)
							{
								int nValue;
								// A tail that is not numeric parses as 0, so the comparison below
								// never fires.
								int.TryParse(s4_digit, out nValue);

								if (m_rStats.SequenceNumber < nValue)
								{
									if (repPos < repInfo.Count)
									{
										repInfo[repPos].TimeModified = m_rStats.TimeModified;
										repInfo[repPos].SyncPending = 1;
										MainLib.SalesRepDB.SaveItem(repInfo[repPos]);
									}
									// The sequence moves past the newest order and the number is
									// rebuilt by the recursive call.
									m_rStats.SequenceNumber = nValue + 1;
									pReturnValue = GetNextInvoiceNumber();
								}
							}
						}
						catch (Exception ex)
						{
							BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
						}
					}

				}

				if (bWriteTerritoryPrefix)
				{
					saveTerritoryPrefix();
				}

				return pReturnValue;
			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
			return "";
		} // string GetNextInvoiceNumber()


		/// <summary>
		/// Stamps the current time on the stats record and persists it. The same save stores the
		/// sequence number and the prefix.
		/// </summary>
		public void saveTerritoryPrefix()
		{
			try
			{
				string sTime = Radius360XGlobal.FormulateDate();

				m_rStats.TimeModified = sTime;

				MainLib.r360statsDB.SaveItem(m_rStats);
				List<SalesRep> repInfo = MainLib.SalesRepDB.GetItems();
				int repPos = 0;
				for (repPos = 0; repPos < repInfo.Count; repPos++)
				{

				} // for (int repPos = 0; repPos < repInfo.GetCount(); repPos++)
			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}
		} // void saveTerritoryPrefix()

		public void IncrementInvoiceNumber(string sLoginId, string sLastUpdate)
		{
			try
			{
				List<SalesRep> repInfo = MainLib.SalesRepDB.GetItems();
				int repPos = 0;
				for (repPos = 0; repPos < repInfo.Count; repPos++)
				{

				} // for (int repPos = 0; repPos < repInfo.GetCount(); repPos++)
				// The new sequence value is saved right away through saveTerritoryPrefix.
				m_rStats.SequenceNumber++;
				saveTerritoryPrefix();
			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

		} // void IncrementInvoiceNumber()


		public void DecrementInvoiceNumber(string sLoginId, string sLastUpdate)
		{
			try
			{
				List<SalesRep> repInfo = MainLib.SalesRepDB.GetItems();
				int repPos = 0;
				for (repPos = 0; repPos < repInfo.Count; repPos++)
				{

				} // for (int repPos = 0; repPos < repInfo.GetCount(); repPos++)
				m_rStats.SequenceNumber--;
			} // try
			catch (Exception ex)
			{
				BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "");
			}

			// The save runs even when the decrement block has thrown.
			saveTerritoryPrefix();
		} // void DecrementInvoiceNumber()






	} // class DBR360Stats
} // namespace BelraTro.Models
