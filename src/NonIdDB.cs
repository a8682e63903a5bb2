/*
 * Stores NonIdItem records in SQLite through the GenericDBbase connection, where each record
 * describes its columns by name and type string in m_vsFields. Bulk insert and update build one
 * parameterized SQL statement from the field list of a freshly constructed T, then bind each
 * item's values through getItemFieldValue, which turns nulls into typed defaults so commands never
 * receive null. Each write method takes the GetLocker lock, opens the connection with
 * createDatabaseRaw when database is null, and closes it with internalClose when done, including
 * on failure in the bulk paths. SaveToFilenameDB chains these: a JSON round trip, date conversion,
 * then a bulk insert.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using BelraTro.Models;
using SQLite;

namespace BelraTro
{
    public class NonIdDB<T> : GenericDBbase<T> where T : NonIdItem, new()
    {
        public NonIdDB() : base() { }

        public NonIdDB(string sFilename) : base(sFilename) { }

        /// <summary>
        /// Replaces null string values with empty strings, driven by the store's own m_vsFields
        /// rather than item.m_vsFields; fields with any other type string are left as they are.
        /// </summary>
        public void NormalizeItem(ref T item)
        {
            int i = 0;
            int iTotalFields = m_vsFields.Count;

            for (i = 0; i < iTotalFields; i++)
            {
                if (m_vsFields[i].sFieldType.CompareTo("string") == 0)
                {
                    if (item.GetStringValue(m_vsFields[i].sFieldName) == null)
                    {
                        item.SetStringValue(m_vsFields[i].sFieldName, "");
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value of the field at position nPdx in the item's own field list, read by
        /// its type string. Null comes back only for a null item, a missing field list or an index
        /// at or past the end; otherwise a null getter result becomes a typed default, so a
        /// "double" field with no value yields 0.0 and a "bool" one yields false.
        /// </summary>
        public override object getItemFieldValue(int nPdx, object paramA)
        {
            object oRetValue = null;
            // A null paramA passes this cast and is caught by the check below; an object that is
            // not a NonIdItem throws here.
            NonIdItem t = (NonIdItem)paramA;

            if (t == null)
            {
                return oRetValue;
            }

            if (t.m_vsFields == null)
            {
                return oRetValue;
            }

            if (t.m_vsFields.Count <= nPdx)
            {
                return oRetValue;
            }

            // Type strings must match exactly and case-sensitively, so a field typed "String"
            // matches none of these branches.
            if (t.m_vsFields[nPdx].sFieldType.CompareTo("string") == 0)
            {
                oRetValue = t.GetStringValue(t.m_vsFields[nPdx].sFieldName);
            }

            if (t.m_vsFields[nPdx].sFieldType.CompareTo("double") == 0)
            {
                oRetValue = t.GetDoubleValue(t.m_vsFields[nPdx].sFieldName);
            }

            if (t.m_vsFields[nPdx].sFieldType.CompareTo("int") == 0)
            {
                oRetValue = t.GetInt32Value(t.m_vsFields[nPdx].sFieldName);
            }

            if (t.m_vsFields[nPdx].sFieldType.CompareTo("long") == 0)
            {
                oRetValue = t.GetInt64Value(t.m_vsFields[nPdx].sFieldName);
            }

            if (t.m_vsFields[nPdx].sFieldType.CompareTo("bool") == 0)
            {
                oRetValue = t.GetBoolValue(t.m_vsFields[nPdx].sFieldName);
            }
            
            // Avoid null values generating exception in DB Commands
            if (oRetValue == null)
            {
                if (t.m_vsFields[nPdx].sFieldType.CompareTo("string") == 0)
                {
                    oRetValue = "";
                }

                if (t.m_vsFields[nPdx].sFieldType.CompareTo("double") == 0)
                {
                    oRetValue = 0.0;
                }

                if (t.m_vsFields[nPdx].sFieldType.CompareTo("int") == 0)
                {
                    oRetValue = 0;
                }

                if (t.m_vsFields[nPdx].sFieldType.CompareTo("long") == 0)
                {
                    oRetValue = 0;
                }

                if (t.m_vsFields[nPdx].sFieldType.CompareTo("bool") == 0)
                {
                    oRetValue = false;
                }
            }

            // default
            if (oRetValue == null)
            {
                // Reached only when the type string is none of the five known ones, so fields of
                // unknown type bind as an empty string.
                oRetValue = "";
            }

            return oRetValue;
        }

        /// <summary>
        /// Inserts one row through sqlite-net and returns its row count, or 0 when no connection
        /// could be opened; the connection is closed after every call, so each save reopens it.
        /// </summary>
        public int SaveItem(T item)
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    int iRetValue = database.Insert(item);

                    internalClose();

                    return iRetValue;
                }
            }

            return 0;
        }

        /// <summary>
        /// Same open, act, close pattern as SaveItem, but Update locates the row by the primary key
        /// that sqlite-net maps for T and returns the count of rows changed.
        /// </summary>
        public int UpdateItem(T item)
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    int iRetValue = database.Update(item);

                    internalClose();

                    return iRetValue;
                }
            }

            return 0;
        }

        public List<T> GetPrimaryKeyUnique(List<T> items)
        {
            return items;
        }

        /// <summary>
        /// Builds one UPDATE statement and runs it once per item inside batched transactions. Table
        /// name and key column come from the first item, the SET list from a new T: with fields Id
        /// (key), Name and Qty it becomes "UPDATE Tbl SET Name = ?, Qty = ? WHERE Id=?". Every item
        /// must list its fields in that same order, since values are bound by position.
        /// </summary>
        public void UpdateManyItemsNonId(List<T> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            int i = 0;
            int iTotal = items.Count;
            int ii = 0;
            int iTotalFields = 0;
            int n = 0;
            // Batch size is a tenth of the list, never under 10: 250 items commit every 25 rows,
            // 40 items every 10.
            int nBuffer = iTotal / 10;
            string sTableName = items[0].m_sTableName;
            string sSqlCommand = "UPDATE ";
            string sPrimaryKey = items[0].m_sPrimaryKeyFieldName;

            string sPrimaryKeyType = items[0].m_sPrimaryKeyFieldType;

            T tDummy = new T();
            int nPrimaryKeyIndex = -1;

            if (nBuffer < 10)
            {
                nBuffer = 10;
            }
            
            // Returns before taking the lock or opening a connection, so nothing is written.
            if (tDummy.m_vsFields == null)
            {
                return;
            }

            sSqlCommand += sTableName;
            sSqlCommand += " SET ";

            iTotalFields = tDummy.m_vsFields.Count;
            ii = 0;
            n = 0; // Number of columns to update

            //NOT UPDATING Ids. It causes exception
            for (ii = 0; ii < iTotalFields; ii++)
            {
                // We are putting the primary key at the end of the char[]
                if (tDummy.m_vsFields[ii].sFieldName.CompareTo(sPrimaryKey) != 0)
                {
                    if (n > 0)
                    {
                        sSqlCommand += ", ";
                    }

                    sSqlCommand += tDummy.m_vsFields[ii].sFieldName;
                    sSqlCommand += " = ?";
                    n++;
                }
            }

            sSqlCommand += " WHERE ";
            sSqlCommand += sPrimaryKey;
            sSqlCommand += "=?";

            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    database.BeginTransaction();

                    try
                    {
                        for (i = 0; i < iTotal; i++)
                        {
                            List<object> liParams = new List<object>();

                            // Commits the rows so far and starts a new transaction at i = nBuffer,
                            // 2·nBuffer and so on; because of this, a later failure rolls back
                            // only the current batch while earlier batches stay saved.
                            if (i % nBuffer == 0 && i > 0)
                            {
                                database.Commit();
                                database.BeginTransaction();
                            }

                            iTotalFields = items[i].m_vsFields.Count;

                            for (ii = 0; ii < iTotalFields; ii++)
                            {
                                // We are putting the primary key at the end of the char[]
                                  if (items[i].m_vsFields[ii].sFieldName.CompareTo(sPrimaryKey) == 0)
                                {
                                    nPrimaryKeyIndex = ii;
                                }
                                else
                                {
                                    liParams.Add(getItemFieldValue(ii, items[i]));
                                }
                            }

                            if (nPrimaryKeyIndex != -1)
                            {
                                // Appended after all other values so it binds to the final ? in
                                // the WHERE clause.
                                liParams.Add(getItemFieldValue(nPrimaryKeyIndex, items[i]));
                            }

                            // A thrown exception here rolls back the open transaction and closes
                            // the connection.
                            database.CreateCommand(sSqlCommand, liParams.ToArray()).ExecuteNonQuery();
                        }

                        // Commits the last, possibly partial, batch.
                        database.Commit();
                    }
                    catch
                    {
                        database.Rollback();
                        internalClose();
                        throw;
                    }

                    internalClose();
                }
            }
        }

        /// <summary>
        /// With bUpdate set, hands the whole list to UpdateManyItemsNonId, which takes its own
        /// lock; otherwise inserts every field, key included, as "INSERT INTO Tbl (Id, Name, Qty)
        /// VALUES (?, ?, ?)" with the same batching and rollback as the update path. An empty list
        /// returns without opening a connection.
        /// </summary>
        public void SaveManyItems(List<T> items, bool bUpdate)
        {
            if (items.Count == 0)
            {
                return;
            }

            if (bUpdate)
            {
                UpdateManyItemsNonId(items);

                return;
            }

            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    int i = 0;
                    int iTotal = items.Count;
                    int ii = 0;
                    int n = 0;
                    int nBuffer = iTotal / 10;
                    string sTableName = items[0].m_sTableName;
                    string sSqlCommand = "INSERT INTO ";
                    T tDummy = new T();

                    if (nBuffer < 10)
                    {
                        nBuffer = 10;
                    }

                    // The connection is already open at this point, so it is closed before
                    // returning.
                    if (tDummy.m_vsFields == null)
                    {
                        internalClose();

                        return;
                    }

                    sSqlCommand += sTableName;
                    sSqlCommand += " (";

                    n = tDummy.m_vsFields.Count;
                    ii = 0;

                    for (ii = 0; ii < n; ii++)
                    {
                        if (ii > 0)
                        {
                            sSqlCommand += ", ";
                        }

                        sSqlCommand += tDummy.m_vsFields[ii].sFieldName;
                    }

                    sSqlCommand += ") VALUES (";

                    ii = 0;
                    for (ii = 0; ii < n; ii++)
                    {
                        if (ii > 0)
                        {
                            sSqlCommand += ", ";
                        }

                        sSqlCommand += "?";
                    }

                    sSqlCommand += ")";

                    database.BeginTransaction();

                    try
                    {
                        for (i = 0; i < iTotal; i++)
                        {
                            List<object> liParams = new List<object>();

                            if (i % nBuffer == 0 && i > 0)
                            {
                                database.Commit();
                                database.BeginTransaction();
                            }

                            // Values are bound in each item's own field order, which must match
                            // the column list taken from the new T.
                            n = items[i].m_vsFields.Count;
                            ii = 0;

                            for (ii = 0; ii < n; ii++)
                            {
                                liParams.Add(getItemFieldValue(ii, items[i]));
                            }

                            database.CreateCommand(sSqlCommand, liParams.ToArray()).ExecuteNonQuery();
                        }

                        database.Commit();
                    }
                    catch
                    {
                        database.Rollback();
                        internalClose();
                        throw;
                    }

                    internalClose();
                }
            }
        }

        /// <summary>
        /// Returns the latest TimeModified among the items that parses with DateTime.TryParse and
        /// is later than nineteen years before now. When the list is null or no value qualifies,
        /// the current UTC time is returned instead of that floor. DateTime comparison ignores
        /// Kind, so parsed local or unspecified times are compared by ticks against the UTC floor.
        /// </summary>
        public DateTime GetMaxReceiveDate(List<T> ItemsList)
        {
            DateTime MaxValidDate = DateTime.UtcNow.AddYears(-19);
            bool bGotValidDate = false;

            if (ItemsList != null)
            {
                foreach (T item in ItemsList)
                {
                    string TimeModified = item.GetStringValue("TimeModified");
                    DateTime date;

                    if (!String.IsNullOrEmpty(TimeModified) && DateTime.TryParse(TimeModified, out date) && date > MaxValidDate)
                    {
                        MaxValidDate = date;
                        bGotValidDate = true;
                    }
                }
            }

            if (!bGotValidDate)
            {
                MaxValidDate = DateTime.UtcNow;
            }

            return MaxValidDate;
        }

        public static void SaveToFilenameDB(object itemList, string sFilename)
        {
            // Serializing and deserializing with Json.NET copies any list whose objects share
            // property names with T into new T instances, so callers may pass other element types.
            List<T> items = JsonConvert.DeserializeObject<List<T>>(JsonConvert.SerializeObject(itemList));

            NonIdDB<T> db = new NonIdDB<T>(sFilename);
            List<T> uniqueItems = db.GetPrimaryKeyUnique(items);

            // Dates are converted on the list before saving, and the result is always inserted,
            // never updated.
            db.ConvertManyDates( uniqueItems );

            db.SaveManyItems(uniqueItems, false);
        }
    }
}
