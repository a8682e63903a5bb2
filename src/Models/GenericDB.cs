/*
 * Stores and reads rows of one item type T in SQLite through sqlite-net, using a connection field,
 * lock and helpers from the base classes. The public methods take the lock from GetLocker and
 * create the connection with createDatabaseRaw when the database field is null. They then call a
 * private helper that runs the query or write and calls internalClose. Single saves choose insert
 * or update by looking the ID up through GetItem, and bulk saves run one parameterized INSERT per
 * item inside a transaction. Rows read by ID pass through NormalizeItem, which turns null string
 * fields into "".
 */
using SQLite;
using Newtonsoft.Json;

namespace BelraTro.Models
{
    /// <summary>
    /// T must derive from GenericItem and have a public parameterless constructor. Blank items made
    /// with new T() serve as defaults on a miss and as the source of table name, primary key and
    /// field metadata.
    /// </summary>
    public class GenericDB<T> : GenericDBbase<T> where T : GenericItem, new()
    {
        public GenericDB()
        {
        }

        /// <summary>
        /// SaveToFilenameDB uses this overload to work on a named database file.
        /// </summary>
        public GenericDB(string sFilename)
            : base(sFilename)
        {
        }

        /// <summary>
        /// Counts rows whose ID equals sId, for example 2 when two rows share the ID "a". A null
        /// sId, an empty table or no match gives 0. It takes no lock itself.
        /// </summary>
        int getCountOfIDInternal(string sId)
        {
            int iCount = 0;

            if (sId == null)
            {
                internalClose();
                return iCount;
            }

            if (database == null)
            {
                return 0;
            }

            if (database.Table<T>().Count() == 0)
            {
                internalClose();
                return iCount;
            }

            // sqlite-net turns the Where lambda into a SQL WHERE on the ID column. The query runs
            // only when Count or FirstOrDefault is called on it.
            TableQuery<T> Items = database.Table<T>().Where(x => x.ID == sId);

            if (Items == null)
            {
                internalClose();
                return iCount;
            }

            if (Items.Count() == 0)
            {
                internalClose();
                return iCount;
            }

            T Item = Items.FirstOrDefault();

            if (Item == null)
            {
                internalClose();
                return iCount;
            }

            iCount = Items.Count();

            internalClose();

            return iCount;
        }

        /// <summary>
        /// Sets "" in place of null for every field that m_vsFields lists with type "string", and
        /// leaves fields of other types alone. For example, fields Name (string, null) and Count
        /// (int) end with Name "" and Count unchanged. The field list belongs to this DB object,
        /// not the item, and values go through GetStringValue and SetStringValue. An exception
        /// stops the loop and is logged, so fields already handled stay changed.
        /// </summary>
        public void NormalizeItem(ref T item)
        {
            try
            {
                int iIndex = 0;
                int iCount = m_vsFields.Count;

                iIndex = 0;

                while (iIndex < iCount)
                {
                    if (m_vsFields[iIndex].sFieldType.CompareTo("string") == 0)
                    {
                        if (item.GetStringValue(m_vsFields[iIndex].sFieldName) == null)
                        {
                            item.SetStringValue(m_vsFields[iIndex].sFieldName, "");
                        }
                    }

                    iIndex += 1;
                }
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);
            }
        }

        /// <summary>
        /// Looks up one row by ID and never returns null. A null ID, no connection, an empty table
        /// or no match each give a fresh new T(), and a hit is returned after NormalizeItem.
        /// internalClose can run before normalizing because FirstOrDefault has already read the row
        /// into memory.
        /// </summary>
        T getItemInternalRaw(string ID)
        {
            if (ID == null)
            {
                T itemRet = new T();

                internalClose();

                return itemRet;
            }

            if (database == null)
            {
                T itemRet = new T();

                return itemRet;
            }

            if (database.Table<T>().Count() == 0)
            {
                T itemRet = new T();

                internalClose();

                return itemRet;
            }

            TableQuery<T> Items = database.Table<T>().Where(x => x.ID == ID);

            if (Items == null)
            {
                T itemRet = new T();

                internalClose();

                return itemRet;
            }

            if (Items.Count() == 0)
            {
                T itemRet = new T();

                internalClose();

                return itemRet;
            }

            T item = Items.FirstOrDefault();

            if (item == null)
            {
                T itemRet = new T();

                internalClose();

                return itemRet;
            }

            internalClose();

            NormalizeItem(ref item);

            return item;
        }

        /// <summary>
        /// Reads one item by ID under the lock. With no connection it creates one and runs
        /// CreateTable for T, logging any failure without rethrowing. It returns null only when no
        /// connection could be made; otherwise it returns getItemInternalRaw's result, which is a
        /// blank T on a miss.
        /// </summary>
        public T GetItem(string ID)
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();

                    try
                    {
                        database.CreateTable<T>();
                    }
                    catch (SQLiteException ex)
                    {
                        var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                        var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                        var sInnerText = "";

                        BaseViewModel.AppErrorLogs(ex, sClassName, sCurrMethodName, sInnerText);
                    }
                    catch (Exception e)
                    {
                        var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                        var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                        var sInnerText = "";

                        BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);
                    }

                    if (database != null)
                    {
                        return getItemInternalRaw(ID);
                    }
                }
                else
                {
                    return getItemInternalRaw(ID);
                }

                return null;
            }
        }

        /// <summary>
        /// Returns null instead of a blank T on any miss, checks TableExists for T's table first
        /// and makes no internalClose call.
        /// </summary>
        T getItemInternal(string ID)
        {
            if (ID == null)
            {
                return null;
            }

            if (database == null)
            {
                return null;
            }

            if (database.Table<T>().Count() == 0)
            {
                return null;
            }

            T item = new T();

            if (TableExists(item.m_sTableName, database))
            {
                TableQuery<T> Items = database.Table<T>().Where(x => x.ID == ID);

                if (Items.Count() == 0)
                {
                    return null;
                }

                item = Items.FirstOrDefault();

                if (item == null)
                {
                    return null;
                }

                NormalizeItem(ref item);

                return item;
            }

            return null;
        }

        /// <summary>
        /// Tells SaveItem to insert only when the item has a non-empty ID that GetItem cannot find.
        /// A null or empty ID gives false, and SaveItem then assigns a GUID. GetItem returns a
        /// blank T on a miss, so a miss counts as not found only when that blank T's ID is empty.
        /// GetItem takes the lock itself, so this check runs before SaveItem locks.
        /// </summary>
        bool checkSaveItem(T item)
        {
            if ((item.ID != null) && (item.ID.Length > 0))
            {
                bool fFound = false;

                T itemTable = GetItem(item.ID);

                if (itemTable != null)
                {
                    if (itemTable.ID.Length > 0)
                    {
                        fFound = true;
                    }
                }

                if (fFound != true)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Inserts the row and returns its ID. With no connection nothing is written, but the ID is
        /// still returned.
        /// </summary>
        string saveItemInternal(T item)
        {
            if (database != null)
            {
                database.Insert(item);
                internalClose();
            }

            return item.ID;
        }

        /// <summary>
        /// Same as saveItemInternal but runs an UPDATE, which sqlite-net matches on the table's
        /// primary key.
        /// </summary>
        string updateItemInternal(T item)
        {
            if (database != null)
            {
                database.Update(item);
                internalClose();
            }

            return item.ID;
        }

        /// <summary>
        /// Inserts or updates one item and returns its ID, or "" when no connection could be made
        /// or an exception was logged. A set ID that is absent from the table is inserted as given,
        /// and a set ID that is present is updated. A null or empty ID gets a new GUID and is
        /// inserted. Each branch locks and creates the connection if needed, and if that still
        /// fails it falls through to return "".
        /// </summary>
        public string SaveItem(T item)
        {
            try
            {
                if (checkSaveItem(item))
                {
                    lock (GetLocker())
                    {
                        if (database == null)
                        {
                            createDatabaseRaw();

                            if (database != null)
                            {
                                return saveItemInternal(item);
                            }
                        }
                        else
                        {
                            return saveItemInternal(item);
                        }
                    }
                }
                else if ((item.ID != null) && (item.ID.Length > 0))
                {
                    lock (GetLocker())
                    {
                        if (database == null)
                        {
                            createDatabaseRaw();

                            if (database != null)
                            {
                                return updateItemInternal(item);
                            }
                        }
                        else
                        {
                            return updateItemInternal(item);
                        }
                    }
                }
                else
                {
                    // Format "D" gives 32 hex digits in groups of 8-4-4-4-12 joined by hyphens, 36
                    // characters in all, and this becomes the stored ID.
                    Guid gNew = Guid.NewGuid();

                    item.ID = gNew.ToString("D");

                    lock (GetLocker())
                    {
                        if (database == null)
                        {
                            createDatabaseRaw();

                            if (database != null)
                            {
                                return saveItemInternal(item);
                            }
                        }
                        else
                        {
                            return saveItemInternal(item);
                        }
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);

                return "";
            }
        }

        /// <summary>
        /// Runs an update only for a non-empty ID; an empty ID does nothing, and a missing row is
        /// not inserted. A null ID throws on Length inside the try, and the exception is logged.
        /// </summary>
        public void UpdateItem(T item)
        {
            try
            {
                if (item.ID.Length > 0)
                {
                    lock (GetLocker())
                    {
                        if (database == null)
                        {
                            createDatabaseRaw();

                            if (database != null)
                            {
                                updateItemInternal(item);
                            }
                        }
                        else
                        {
                            updateItemInternal(item);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);
            }
        }

        /// <summary>
        /// With bUpdate true this is the same as SaveItem. Otherwise it always inserts: a non-empty
        /// ID is inserted as given even if it is already stored, and a null or empty ID gets a
        /// fresh GUID first.
        /// </summary>
        public string SaveItemForceInsert(T item, bool bUpdate)
        {
            try
            {
                if (bUpdate)
                {
                    return SaveItem(item);
                }

                if ((item.ID != null) && (item.ID.Length > 0))
                {
                    lock (GetLocker())
                    {
                        if (database == null)
                        {
                            createDatabaseRaw();

                            if (database != null)
                            {
                                return saveItemInternal(item);
                            }
                        }
                        else
                        {
                            return saveItemInternal(item);
                        }
                    }
                }

                Guid gNew = Guid.NewGuid();

                item.ID = gNew.ToString("D");

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();

                        if (database != null)
                        {
                            return saveItemInternal(item);
                        }
                    }
                    else
                    {
                        return saveItemInternal(item);
                    }
                }

                return "";
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);

                return "";
            }
        }

        /// <summary>
        /// Keeps the first item for each primary key value, in input order. For example, keys a, b,
        /// a give the first a and then b. The key name and type come from a blank T, and only a
        /// "string" key is handled; for any other type nothing is added and the result is empty. An
        /// empty input is returned as the same list instance. List.Contains makes the scan
        /// quadratic in the item count.
        /// </summary>
        public List<T> GetPrimaryKeyUnique(List<T> items)
        {
            if (items.Count == 0)
            {
                return items;
            }

            int iIndex = 0;
            int iCount = items.Count;

            List<string> vsKeys = new List<string>();
            List<T> vItems = new List<T>();

            T item = new T();

            iIndex = 0;
            while (iIndex < iCount)
            {
                if (item.m_sPrimaryKeyFieldType.CompareTo("string") == 0)
                {
                    var sPrimaryKeyFieldName = items[iIndex].GetStringValue(item.m_sPrimaryKeyFieldName);

                    if (!vsKeys.Contains(sPrimaryKeyFieldName))
                    {
                        vsKeys.Add(sPrimaryKeyFieldName);
                        vItems.Add(items[iIndex]);
                    }
                }

                iIndex += 1;
            }

            return vItems;
        }

        /// <summary>
        /// Bulk insert: builds one parameterized INSERT from the field list of a new T and runs it
        /// once per item inside a single transaction. The caller must pass a non-empty list,
        /// because items[0] is read before the try. A failure is logged, any open transaction is
        /// rolled back and the connection is closed.
        /// </summary>
        void saveManyItemsInternal(List<T> items)
        {
            int iIndex = 0;
            int iCount = items.Count;

            int iFieldIndex = 0;
            int iFieldCount = 0;

            int iPackageDivide = iCount / 10;

            // The table name comes from the first item while the columns come from a blank T, so
            // both must describe the same table.
            var sTableName = items[0].m_sTableName;

            try
            {
                string sCommandString = "INSERT INTO ";
                T item = new T();

                if (iPackageDivide < 10)
                {
                    iPackageDivide = 10;
                }

                if (item.m_vsFields == null)
                {
                    internalClose();
                    return;
                }

                sCommandString += sTableName;
                sCommandString += " (";

                iFieldCount = item.m_vsFields.Count;
                iFieldIndex = 0;

                while (iFieldIndex < iFieldCount)
                {
                    if (iFieldIndex > 0)
                    {
                        sCommandString += ", ";
                    }

                    sCommandString += item.m_vsFields[iFieldIndex].sFieldName;

                    iFieldIndex += 1;
                }

                sCommandString += ") VALUES (";

                iFieldIndex = 0;
                // For fields ID and Name the command becomes "INSERT INTO" plus the table name
                // plus "(ID, Name) VALUES (?, ?)", one placeholder per column.
                while (iFieldIndex < iFieldCount)
                {
                    if (iFieldIndex > 0)
                    {
                        sCommandString += ", ";
                    }

                    sCommandString += "?";

                    iFieldIndex += 1;
                }

                sCommandString += ")";

                if (database == null)
                {
                    return;
                }

                // All inserts share one transaction, so they are committed together at the end,
                // and a failure leaves no partial batch.
                database.BeginTransaction();

                iIndex = 0;
                while (iIndex < iCount)
                {
                    var vsFieldsList = new List<object>();

                    // Values come from each item's own field list in the order of the columns
                    // built from the blank T. Count and order must agree, or the values bind to
                    // the wrong placeholders.
                    iFieldCount = items[iIndex].m_vsFields.Count;
                    iFieldIndex = 0;

                    while (iFieldIndex < iFieldCount)
                    {
                        vsFieldsList.Add(getItemFieldValue(iFieldIndex, items[iIndex]));

                        iFieldIndex += 1;
                    }

                    object[] fieldsArray = vsFieldsList.ToArray();

                    // CreateCommand binds fieldsArray to the ? placeholders by position.
                    database.CreateCommand(sCommandString, fieldsArray).ExecuteNonQuery();

                    iIndex += 1;
                }

                database.Commit();

                internalClose();
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                // The transaction begun above is rolled back and the connection closed, so the
                // write lock is freed before the error is logged.
                database?.Rollback();
                internalClose();

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);
            }
        }

        /// <summary>
        /// Returns false only when every input item finds a stored row with equal values in both
        /// named fields and the match count equals both list sizes. It returns true for an empty
        /// input, a T with no field list, a missing table or a logged exception. For example,
        /// stored rows (x,1) and (y,2) with the same two items as input give 2 matches, equal to
        /// both sizes, so false. Input (x,1) alone gives 1 against 2 stored rows, so true.
        /// </summary>
        public bool CompareAnyItemsDifferent(List<T> items, string sFieldNameToCompare, string sFieldNameToDifferentiate)
        {
            if (items.Count == 0)
            {
                return true;
            }

            int iIndex = 0;
            int iCount = items.Count;

            int iFieldIndex = 0;
            int iFieldCount = 0;

            int iPackageDivide = iCount / 10;

            var sTableName = items[0].m_sTableName;

            T itemzero = new T();

            // The stored rows are read once, before the lock, and scanned in memory for each input
            // item. The cast requires GetItems to return a List<T>.
            var vItemsTable = (List<T>)GetItems();

            try
            {
                if (iPackageDivide < 10)
                {
                    iPackageDivide = 10;
                }

                if (itemzero.m_vsFields == null)
                {
                    return true;
                }

                iCount = items.Count;
                iFieldCount = itemzero.m_vsFields.Count;

                iFieldIndex = 0;
                while (iFieldIndex < iFieldCount)
                {
                    if (itemzero.m_vsFields[iFieldIndex].sFieldName.Equals("ID"))
                    {

                    }
                    else
                    {
                        if (sFieldNameToCompare.Equals(itemzero.m_vsFields[iFieldIndex].sFieldName))
                        {
                            var itemField = itemzero.m_vsFields[iFieldIndex];

                            break;
                        }
                    }

                    iFieldIndex += 1;
                }

                // Counts input items that match some stored row. A stored row can be counted for
                // more than one input item.
                int iCountDifferent = 0;

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {
                        if (TableExists(itemzero.m_sTableName, database))
                        {
                            iIndex = 0;
                            while (iIndex < iCount)
                            {
                                object objFieldValueCompare = null;
                                object objFieldValueDiffer = null;

                                iFieldCount = items[iIndex].m_vsFields.Count;
                                iFieldIndex = 0;

                                // Both values are found by field name, and the scan stops once
                                // both are non-null.
                                while (iFieldIndex < iFieldCount)
                                {
                                    if (items[iIndex].m_vsFields[iFieldIndex].sFieldName.Equals(sFieldNameToCompare))
                                    {
                                        objFieldValueCompare = getItemFieldValue(iFieldIndex, items[iIndex]);
                                    }

                                    if (items[iIndex].m_vsFields[iFieldIndex].sFieldName.Equals(sFieldNameToDifferentiate))
                                    {
                                        objFieldValueDiffer = getItemFieldValue(iFieldIndex, items[iIndex]);
                                    }

                                    if ((objFieldValueCompare != null) && (objFieldValueDiffer != null))
                                    {
                                        break;
                                    }

                                    iFieldIndex += 1;
                                }

                                int iIndexTable = 0;
                                int iCountTable = vItemsTable.Count;

                                iIndexTable = 0;
                                while (iIndexTable < iCountTable)
                                {
                                    object objFieldValueCompareTable = null;
                                    object objFieldValueDifferTable = null;

                                    int iFieldCountTable = 0;
                                    int iFieldIndexTable = 0;

                                    iFieldCountTable = vItemsTable[iIndexTable].m_vsFields.Count;
                                    iFieldIndexTable = 0;

                                    while (iFieldIndexTable < iFieldCountTable)
                                    {
                                        if (vItemsTable[iIndexTable].m_vsFields[iFieldIndexTable].sFieldName.Equals(sFieldNameToCompare))
                                        {
                                            objFieldValueCompareTable = getItemFieldValue(iFieldIndexTable, vItemsTable[iIndexTable]);
                                        }

                                        if (vItemsTable[iIndexTable].m_vsFields[iFieldIndexTable].sFieldName.Equals(sFieldNameToDifferentiate))
                                        {
                                            objFieldValueDifferTable = getItemFieldValue(iFieldIndexTable, vItemsTable[iIndexTable]);
                                        }

                                        if ((objFieldValueCompareTable != null) && (objFieldValueDifferTable != null))
                                        {
                                            break;
                                        }

                                        iFieldIndexTable += 1;
                                    }

                                    // object.Equals uses the runtime type's equality, so a boxed
                                    // int does not equal a boxed long or a string with the same
                                    // text.
                                    if (objFieldValueCompare.Equals(objFieldValueCompareTable) && objFieldValueDiffer.Equals(objFieldValueDifferTable))
                                    {
                                        iCountDifferent++;
                                        break;
                                    }

                                    iIndexTable += 1;
                                }

                                iIndex += 1;
                            }

                            internalClose();
                        }

                        internalClose();
                    }
                }

                if ((iCountDifferent == vItemsTable.Count) && (iCountDifferent == items.Count))
                {
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);

                return true;
            }
        }

        /// <summary>
        /// Bulk save. An empty list returns at once, which keeps saveManyItemsInternal from reading
        /// items[0]. With bUpdate, the list goes to UpdateManyItems and only the items it returns
        /// are bulk inserted; without it, every item is inserted. The insert runs under the lock,
        /// with the connection created if needed.
        /// </summary>
        public void SaveManyItems(List<T> items, bool bUpdate = false)
        {
            try
            {
                List<T> vItemsSave;

                if (items.Count == 0)
                {
                    return;
                }

                if (bUpdate)
                {
                    vItemsSave = UpdateManyItems(items);

                    if (vItemsSave != null)
                    {
                        if (vItemsSave.Count > 0)
                        {
                            lock (GetLocker())
                            {
                                if (database == null)
                                {
                                    createDatabaseRaw();

                                    if (database != null)
                                    {
                                        saveManyItemsInternal(vItemsSave);
                                    }
                                }
                                else
                                {
                                    saveManyItemsInternal(vItemsSave);
                                }
                            }
                        }
                    }
                    return;
                }

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();

                        if (database != null)
                        {
                            saveManyItemsInternal(items);
                        }
                    }
                    else
                    {
                        saveManyItemsInternal(items);
                    }
                }
            }
            catch (Exception e)
            {
                var sCurrMethodName = System.Reflection.MethodBase.GetCurrentMethod().Name;

                var sClassName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name;

                var sInnerText = "";

                BaseViewModel.AppErrorLogs(e, sClassName, sCurrMethodName, sInnerText);
            }
        }

        /// <summary>
        /// Returns the latest TimeModified among the items, parsed from strings with
        /// DateTime.TryParse under the current culture. Only dates later than 19 years before now
        /// count. If none qualifies, or the list is null or empty, the current UTC time is returned
        /// instead of that floor. For example, one unparsable string and one 20-year-old date give
        /// DateTime.UtcNow. DateTime comparison ignores Kind, so values are compared by ticks
        /// alone.
        /// </summary>
        public DateTime GetMaxReceiveDate(List<T>? ItemsList)
        {
            DateTime dtMax = DateTime.UtcNow.AddYears(-19);

            bool fDateFound = false;

            if (ItemsList != null)
            {
                foreach (T item in ItemsList)
                {
                    var sDate = item.GetStringValue("TimeModified");

                    DateTime dtItem;

                    if (!String.IsNullOrEmpty(sDate) && DateTime.TryParse(sDate, out dtItem))
                    {
                        if (dtItem > dtMax)
                        {
                            dtMax = dtItem;
                            fDateFound = true;
                        }
                    }
                }
            }

            if (!fDateFound)
            {
                dtMax = DateTime.UtcNow;
            }

            return dtMax;
        }

        /// <summary>
        /// Writes any object that serializes to a JSON array of T into the file sFilename. A JSON
        /// round trip makes it a List&lt;T&gt;, and repeated primary keys are dropped, keeping the
        /// first. ConvertManyDates then runs on the rest, which are bulk inserted with bUpdate
        /// false, so no existing row is updated.
        /// </summary>
        public static void SaveToFilenameDB(object itemList, string sFilename)
        {
            string json = JsonConvert.SerializeObject(itemList);

            List<T> ItemsParsed = JsonConvert.DeserializeObject<List<T>>(json);

            GenericDB<T> tableDB = new GenericDB<T>(sFilename);

            var ItemsParsedUnique = tableDB.GetPrimaryKeyUnique(ItemsParsed);

            tableDB.ConvertManyDates(ItemsParsedUnique);

            tableDB.SaveManyItems(ItemsParsedUnique, false);
        }
    }
}
