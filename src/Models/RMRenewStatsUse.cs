/*
 * Keeps an in-memory list, m_vStats, that mirrors rows of the renew-statistics store.
 * FillInRenewStatsData loads that list, and the update and lookup methods work only on entries
 * already in it. A row that is in the store but not loaded cannot be found or updated. Each update
 * builds a new RMRenewStats from the cached fields with one or two values replaced, saves it with
 * SaveItem, then copies the same values into the cached entry. AddRenewStatNow updates the
 * logged-in user's entry with that name, or creates a new row and caches the id that SaveItem
 * returns.
 */
using System;
using System.Collections.Generic;
using BelraTro;
using BelraTro.Models;

namespace BelraTro.Models
{
	public class RMRenewStatsUse
	{
		/// <summary>
		/// The -1 returned by GetStatus and GetStatusFromName when nothing matches equals
		/// RenewStatusCodeUnknown.
		/// </summary>
		public enum RenewStatusCode
		{
			RenewStatusCodeFail		= 0,
			RenewStatusCodeSuccess 	= 1,
			RenewStatusCodeUnknown  = -1
		};
		
		public int m_nRowCount;
		
		/// <summary>
		/// RenewStat is a class, so an entry fetched from m_vStats is the same object as the list
		/// entry, and edits to it show in the list.
		/// </summary>
		public class RenewStat
		{
			public string sId;
			public string sProgramId;
			public string sName;
			public string sTimestamp;
			public int nStatus;
			public int nPercent;
			public string sUpdated;
			
			public RenewStat() {}
		}
		
		/// <summary>
		/// Entries come in the order GetItems returned them, followed by any rows added by
		/// AddRenewStatNow.
		/// </summary>
		public List<RMRenewStatsUse.RenewStat> m_vStats;
		
		public RMRenewStatsUse()
		{
			m_vStats = new List<RMRenewStatsUse.RenewStat>();
		}
		
		/// <summary>
		/// Deletes from the store only rows whose progid equals the program id that DBProgramUse
		/// finds for sLoginName. Rows of other programs stay. Nothing is deleted when the store
		/// returns null or the user has no program id. m_vStats is not changed, so cached entries
		/// for deleted rows remain.
		/// </summary>
		public void ClearAllDBEntries(string sLoginName)
		{
			List<RMRenewStats> objs = (List<RMRenewStats>)MainLib.RMRenewStatsDB.GetItems();
			if(objs == null)
				return;
			int rows = objs.Count;
			int i = 0;
			DBProgramUse progs = new DBProgramUse();
			progs.FillInProgramData(sLoginName);
			DBProgramUse.ProgramStruct useprogram = progs.GetUser(sLoginName);
		
			if(useprogram == null || useprogram.sId == null || useprogram.sId.Length == 0)
				return;
			
			for(i = 0;i < rows; ++i)
			{
				string sID = objs[i].ID;
				string sProgId = objs[i].progid;
				if(useprogram.sId.Equals(sProgId))
					MainLib.RMRenewStatsDB.DeleteItem(sID);
			}
		}
			
		/// <summary>
		/// Appends every stored row to m_vStats without clearing it first, so calling this twice
		/// caches each row twice. Returns true only when the store held at least one row.
		/// </summary>
		public bool FillInRenewStatsData()
		{
			List<RMRenewStats> objs = (List<RMRenewStats>)MainLib.RMRenewStatsDB.GetItems();
			if(objs == null)
				return false;
			int rows = objs.Count;
			int i = 0;
			for(i = 0;i < rows; ++i)
			{
				RenewStat stat = new RenewStat();
				
				stat.sId = objs[i].ID;
				stat.sProgramId = objs[i].progid;
				stat.sName = objs[i].name;
				stat.sTimestamp = objs[i].timestamp;
				stat.sUpdated = objs[i].TimeModified;
				stat.nStatus = objs[i].status;
				stat.nPercent = objs[i].percent;
				
				m_vStats.Add(stat);
			}
			if(rows > 0)
				return true;
			return false;
		}

		
		/// <summary>
		/// An empty sTimestamp is replaced by the current date from FormulateDate. A null
		/// sTimestamp throws on the Length check.
		/// </summary>
		public void SetRenewStatsUpdatedNow(string sGUID, string sTimestamp, int nStatus)
		{
			if(sTimestamp.Length == 0)
			{
				string sUpdated = Radius360XGlobal.FormulateDate();
				Logger.LogInfo("RMRenewStatsUse", "SetRenewStatsUpdatedNow nStatus={0}", nStatus);
				SetRenewStatsUpdated(sGUID, sUpdated, nStatus);
			}	
			else
			{
				Logger.LogInfo("RMRenewStatsUse", "SetRenewStatsUpdatedNow stamp nStatus={0}", nStatus);
				SetRenewStatsUpdated(sGUID, sTimestamp, nStatus);
			}	
		}
		
		/// <summary>
		/// Nothing is saved unless the store count is above zero and sGUID is found in m_vStats.
		/// The saved object copies progid, name, timestamp and percent from the cache, and only
		/// status and TimeModified take the new values.
		/// </summary>
		public void SetRenewStatsUpdated(string sGUID, string sLastUpdate, int nStatus)
		{
			int nRows = MainLib.RMRenewStatsDB.GetCount();
			Logger.LogInfo("RMRenewStatsUse", "SetRenewStatsUpdated nCount={0}", nRows);
			
			if(nRows > 0)
			{
				int nIndex = -1;
				nIndex = GetIndex(sGUID);
				Logger.LogInfo("RMRenewStatsUse", "SetRenewStatsUpdated nIndex={0} sGUID={1}", nIndex, sGUID);
				
				if(nIndex != -1)
				{ 
					RMRenewStats obj = new RMRenewStats();
					
					RMRenewStatsUse.RenewStat use = m_vStats[nIndex];
					
					obj.ID = sGUID;
					
					obj.progid = m_vStats[nIndex].sProgramId;
					
					obj.name = m_vStats[nIndex].sName;
					
					obj.timestamp = m_vStats[nIndex].sTimestamp;
					
					obj.status = nStatus;
					
					obj.TimeModified = sLastUpdate;
					
					obj.percent = m_vStats[nIndex].nPercent;
					
					MainLib.RMRenewStatsDB.SaveItem(obj);
                					
					use.nStatus = nStatus;
					use.sUpdated = sLastUpdate;
					m_vStats[nIndex] = use;
					Logger.LogInfo("RMRenewStatsUse", "SetRenewStatsUpdated nStatus={0} sUpdated={1}", m_vStats[nIndex].nStatus, m_vStats[nIndex].sUpdated);
				}
			}
		}
		
		/// <summary>
		/// Same as SetRenewStatsUpdatedNow, but the value passed on is the percent.
		/// </summary>
		public void SetRenewStatsPercentUpdatedNow(string sGUID, string sTimestamp, int nPercent)
		{
			if(sTimestamp.Length == 0)
			{
				string sUpdated = Radius360XGlobal.FormulateDate();
				SetRenewStatsPercentUpdated(sGUID, sUpdated, nPercent);
			}	
			else
				SetRenewStatsPercentUpdated(sGUID, sTimestamp, nPercent);
		}
		
		/// <summary>
		/// Mirrors SetRenewStatsUpdated with the roles swapped: percent is replaced, and status is
		/// copied from the cached entry.
		/// </summary>
		public void SetRenewStatsPercentUpdated(string sGUID, string sLastUpdate, int nPercent)
		{
			int nRows = (int)MainLib.RMRenewStatsDB.GetCount();
			
			if(nRows > 0)
			{
				int nIndex = -1;
				nIndex = GetIndex(sGUID);
				if(nIndex != -1)
				{ 
					RMRenewStats obj = new RMRenewStats();
					RMRenewStatsUse.RenewStat use = m_vStats[nIndex];
					obj.ID = sGUID;
					obj.progid = m_vStats[nIndex].sProgramId;
					obj.name = m_vStats[nIndex].sName;
					obj.timestamp = m_vStats[nIndex].sTimestamp;
					obj.status = m_vStats[nIndex].nStatus;
					obj.TimeModified = sLastUpdate;
					obj.percent = nPercent;
					
					MainLib.RMRenewStatsDB.SaveItem(obj);
                					
					use.nPercent = nPercent;
					use.sUpdated = sLastUpdate;
					m_vStats[nIndex] = use;
				}
			}
		}

		public bool IsExistVStats()
		{
			if(m_vStats == null)
				return false;
			return true;
		}
		
		/// <summary>
		/// Matches on name alone, through CompareTo equal to 0, and ignores the program id, unlike
		/// GetIndexFromName and GetStatusFromName.
		/// </summary>
		public bool IsExistStats(string sName)
		{
			if(m_vStats == null)
				return false;
			int i = 0;
			int rows = m_vStats.Count;
			for(i = 0;i < rows;++i)
			{
				if(m_vStats[i].sName != null && m_vStats[i].sName.CompareTo(sName) == 0)
				{
					return true;
				}
			}
			return false; 
		}
		
		/// <summary>
		/// When a matching entry exists, its position is found by name and its id is passed on
		/// to SetRenewStatsUpdated.
		/// </summary>
		public void AddRenewStatNow(string sName, string sTimestamp, int nStatus)
		{			
			// The name is looked up only when the store count is above zero. With an empty store,
			// idIndex stays -1 and a new row is created.
			int nRows = (int)MainLib.RMRenewStatsDB.GetCount();
			int idIndex = -1;
			
			if(nRows > 0)
			{
				idIndex = GetIndexFromName(sName);
			}
			
			if(idIndex != -1)
			{
				string sID = GetId(idIndex);
				// sTimestamp goes in as the last-update value, so an existing row keeps its old
				// timestamp column and only TimeModified changes. A new row, by contrast, gets
				// sTimestamp in both columns.
				SetRenewStatsUpdated(sID, sTimestamp, nStatus);
			}
			else
			{
				// The new row is tied to the ID of the first UserProgram whose loginusername
				// matches. With no login name or no such program, nothing is saved or cached.
				string sLoginName = Radius360XGlobal.GetLoginUserName();
				if(sLoginName != null && sLoginName.Length > 0)
				{
					List<UserProgram> users = (List<UserProgram>)MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", sLoginName);
					if(users != null && users.Count > 0)
					{
						string sGUID = users[0].ID;
						RMRenewStats obj = new RMRenewStats();	
										
						RMRenewStatsUse.RenewStat use = new RMRenewStatsUse.RenewStat();
						use.sName = sName;
						use.sProgramId = sGUID;
						use.sTimestamp = sTimestamp;
						use.nStatus = nStatus;
						use.nPercent = 0;
						use.sUpdated = sTimestamp;
						
						// The object is saved with an empty ID, and the string SaveItem returns
						// becomes the cached sId, so later GetIndex calls can find the new row.
						obj.ID = ""; 
						obj.name = sName;
						obj.progid = sGUID;
						obj.timestamp = sTimestamp;
						obj.status = nStatus;
						obj.TimeModified = sTimestamp;
						obj.percent = 0;
                        					
						use.sId = MainLib.RMRenewStatsDB.SaveItem(obj);
						m_vStats.Add(use);
					}
				}
			}
		}
		
		/// <summary>
		/// Only the upper bound is checked: an index past the end gives "", while a negative index
		/// throws from the list indexer.
		/// </summary>
		public string GetId(int nIndex)
		{
			if(nIndex < m_vStats.Count)
				return m_vStats[nIndex].sId;
			return "";
		}
		
		public int GetStatus(int nIndex)
		{
			if(nIndex < m_vStats.Count)
				return m_vStats[nIndex].nStatus;
			return -1;
		}
		
		/// <summary>
		/// Requires both the name and the program id of the logged-in user's first UserProgram to
		/// match. If there is no login or no program, sGUID stays "", and only entries with an
		/// empty program id can match.
		/// </summary>
		public int GetStatusFromName(string sName)
		{
			int i = 0;
			int rows = m_vStats.Count;
			string sGUID = "";
			string sLoginName = Radius360XGlobal.GetLoginUserName();
			if(sLoginName != null && sLoginName.Length > 0)
			{
				List<UserProgram> users = (List<UserProgram>)MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", sLoginName);
				if(users != null && users.Count > 0)
				{
					sGUID = users[0].ID;
				}
			}
			for(i = 0;i < rows;++i)
			{
				if(m_vStats[i].sName != null && 
					m_vStats[i].sName.Equals(sName) &&
					m_vStats[i].sProgramId.Equals(sGUID))
				{
					return m_vStats[i].nStatus;
				}
			}
			return -1;
		}		

		/// <summary>
		/// Uses the same name-plus-program match as GetStatusFromName, but returns the list
		/// position that AddRenewStatNow passes to GetId.
		/// </summary>
		private int GetIndexFromName(string sName)
		{
			string sGUID = "";
			string sLoginName = Radius360XGlobal.GetLoginUserName();
			if(sLoginName != null && sLoginName.Length > 0)
			{
				List<UserProgram> users = (List<UserProgram>)MainLib.ProgramDB.GetItemsFromIdOfField("loginusername", sLoginName);
				if(users != null && users.Count > 0)
					sGUID = users[0].ID;
			}
			for(int i = 0;i < m_vStats.Count;++i)
			{
				if(m_vStats[i].sName != null && 
					m_vStats[i].sName.Equals(sName) &&
					m_vStats[i].sProgramId.Equals(sGUID))
					return i;
			}
			return -1;
		}

		/// <summary>
		/// The program id is passed in by the caller here, rather than taken from the logged-in
		/// user.
		/// </summary>
		public string GetGUIDFromName(string sName, string sProgramId)
		{
			if(m_vStats != null)
			{
				int i = 0;
				int rows = m_vStats.Count;
				if(rows == 0)
					return "";
				for(i = 0;i < rows;++i)
				{
					if(m_vStats[i].sName != null && m_vStats[i].sName.Equals(sName) && m_vStats[i].sProgramId.Equals(sProgramId))
					{
						return m_vStats[i].sId;
					}
				}
			}
			return "";
		} 
		
		/// <summary>
		/// Returns the position of the first entry whose sId equals sGUID, skipping entries with a
		/// null sId, or -1 when none match.
		/// </summary>
		public int GetIndex(string sGUID)
		{
			int i = 0;
			int rows = m_vStats.Count;
			for(i = 0;i < rows;++i)
			{
				if(m_vStats[i].sId != null && m_vStats[i].sId.CompareTo(sGUID) == 0)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
