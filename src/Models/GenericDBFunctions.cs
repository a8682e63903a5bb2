/*
 * Gives SQLite access to the rows of one item type T through the sqlite-net library. Most data
 * methods take the lock object from GetLocker, open the shared connection through
 * createDatabaseRaw when it is null, check with TableExists that T's table exists, run their SQL
 * and close the connection before returning. Queries are built by concatenating T's table name,
 * caller-given field names and values escaped by EscapeSqlValue. UpdateManyItems compares IDs
 * against GetItems to split the given items into updates and inserts. Two raw-handle queries open
 * the database file separately, and getItemFieldValue reads field values by the type names in each
 * item's field list.
 */
using System;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Maui.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Telerik.Maui.Controls;
using BelraTro.Helpers;

namespace BelraTro.Models
{
    /// <summary>
    /// T must derive from GenericItemBase and have a parameterless constructor, because many
    /// methods create a throwaway new T() just to read its m_sTableName or m_vsFields.
    /// GetItemIdStringValue and getItemFieldValue also cast items to GenericItem, so items passed
    /// to them must be GenericItem instances at runtime.
    /// </summary>
    public class GenericDBFunctions<T> where T: GenericItemBase, new()
    {
        /// <summary>
        /// Open connection, or null when closed. Almost every method opens it on entry and sets it
        /// back to null through internalClose, so it is not held between calls; a non-null value
        /// between calls comes from createDatabaseRaw or SetDatabase being called directly.
        /// </summary>
        public SQLiteConnection database = null;
        /// <summary>
        /// Copied from an item by SetNames, together with the two human-readable names below;
        /// nothing else in this class reads these three.
        /// </summary>
        public string m_sAPITableName;
        /// <summary>
        /// Filled only by SetNames. GetSelectFieldsSql prefixes its columns with it, while the
        /// query methods take the table name from a new T() instead.
        /// </summary>
        public string m_sTableName;
        public string m_sHumanReadableName;
        public string m_sHumanReadablePluralName;
        /// <summary>
        /// Field definitions appended by SetNames; GetSelectFieldsSql walks them in list order.
        /// </summary>
        public List<GenericItemFields> m_vsFields = null;
        /// <summary>
        /// Supplies the database file name for the raw-handle queries; those methods create a new
        /// one if it is null.
        /// </summary>
        private NativeService nativeService = null;



        /*! \brief Constructor.
         *  
         *  Creates the empty field list and the native service.
         */
        public GenericDBFunctions()
        {          
            m_vsFields = new List<GenericItemFields>();
            nativeService = new NativeService();
        }



        /*! \brief Constructor.
         *  
         *  Creates the empty field list and the native service.
         */
        public GenericDBFunctions(string sFileName)
        {
            m_vsFields = new List<GenericItemFields>();
            nativeService = new NativeService();
        }



        /*! \brief Close
         * 
         * Closes the database connection while holding the lock.
         *
        */
        public void Close()
        {
            // Public entry that takes the lock before closing, for callers outside the locked
            // methods; code that already holds the lock calls internalClose directly.
            lock (GetLocker())
            {
                internalClose();
            }
        }



        /*! \brief internalClose
         * 
         * Closes and disposes the database connection, waiting the configured close delay first.
         *
        */
        public void internalClose()
        {
            // Running this a second time does nothing because the first run sets database to null,
            // so the repeated calls in the body and the finally of the methods below do no harm.
            if (database != null)
            {
                // Only delays above 10 ms cause a wait: with mg_nCloseDelay at 50 the thread
                // sleeps 50 ms before closing, while 10 or below closes at once.
                if (GenericItemBase.mg_nCloseDelay > 10)
                {
                    System.Threading.Thread.Sleep(GenericItemBase.mg_nCloseDelay);
                }
                database.Close();
                database.Dispose();
                // Setting null is what makes the next locked method reopen the connection through
                // createDatabaseRaw.
                database = null;
            }
        }



        /*! \brief DeleteDatabase 
         * 
         * Closes the connection and deletes the database of the logged in user.
         *
        */
        public virtual void DeleteDatabase()
        {
            lock (GetLocker())
            {
                // The shared connection is closed before deletion so no handle from this object
                // stays open on the file.
                internalClose();

                // Passes 2 and the login user name, the same first and last arguments that
                // createDatabaseRaw gives GetConnection.
                GenericDBNativeCalls.DeleteMasterDatabase(2, Radius360XGlobal.GetLoginUserName());
            }
        }



        /*! \brief GetLocker
         * 
         * Returns the object used to lock database access.
         *
        */
        public virtual object GetLocker()
        {
            // Every lock statement in this class takes the object returned here, and a C# lock
            // needs a non-null object, so a derived class overrides this to return one shared
            // object; all instances returning the same object serialise their use of the database.
            return null;
        }



        /*! \brief createDatabaseRaw 
         * 
         * Opens the database connection and creates the table for the item type.
         *
        */
        public virtual void createDatabaseRaw()
        {
            // Takes no lock itself; every caller in this class already holds it. The arguments
            // match those that DeleteDatabase and the raw-handle queries use for the same login
            // user.
            database = GenericDBNativeCalls.GetConnection(2, -1, Radius360XGlobal.GetLoginUserName());

            try
            {
                if (database != null)
                {
                    // Write-ahead logging is switched on each time a connection is opened.
                    database.EnableWriteAheadLogging();
                    // sqlite-net creates the table for T only when it is absent, so a TableExists
                    // check right after this call normally finds it.
                    database.CreateTable<T>();
                }
            }
            catch (SQLiteException ex)
            {
                // Failures are logged and swallowed; database can stay non-null even when
                // CreateTable threw, and the callers' TableExists check then decides whether they
                // go on.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }
        }



        /*! \brief SetDatabase 
         * 
         * Sets the database connection and enables write-ahead logging.
         *
        */
        protected void SetDatabase(SQLiteConnection aDatabase)
        {
            // Lets a derived class supply an already opened connection; aDatabase must not be null
            // because the next line calls into it.
            database = aDatabase;
            database.EnableWriteAheadLogging();
        }




        /*! \brief GetSelectFieldsSql 
         * 
         * Builds a comma separated list of the field names, skipping the given fields.
         * @returns    String with the field list.
         *
        */
        public string GetSelectFieldsSql(string sSkipField0 = "", string sSkipField1 = "", string sSkipField2 = "", string sSkipField3 = "", string sSkipField4 = "",
                                            string sSkipField5 = "", string sSkipField6 = "", string sSkipField7 = "", string sSkipField8 = "", string sSkipField9 = "", bool bUseTableName = true)
        {
            // Returns an empty string when there are no fields or no table name. Example: fields
            // ID, Name, Age with m_sTableName Person and sSkipField0 Name give Person.ID,
            // Person.Age, or ID, Age when bUseTableName is false.
            string sRetSql = "";

            try
            {
                if ((m_vsFields != null) && (m_sTableName != null) && (m_vsFields.Count > 0) && (m_sTableName.Length > 0))
                {
                    int nCount = 0;
                    int nRetCount = 0;
                    int nMax = m_vsFields.Count;

                    for (nCount = 0; nCount < nMax; nCount++)
                    {
                        // A field is kept only if it differs from all ten skip names; unused skip
                        // parameters default to the empty string, so a field whose name is empty
                        // is always dropped.
                        if ((m_vsFields[nCount].sFieldName.CompareTo(sSkipField0) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField1) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField2) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField3) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField4) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField5) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField6) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField7) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField8) != 0) &&
                            (m_vsFields[nCount].sFieldName.CompareTo(sSkipField9) != 0))
                        {
                            // nRetCount counts emitted fields rather than loop steps, so a skipped
                            // first field leaves no leading comma.
                            if (nRetCount >= 1)
                            {
                                sRetSql += ", ";
                            }

                            if (bUseTableName == true)
                            {
                                sRetSql += m_sTableName;
                                sRetSql += ".";
                            }
                            sRetSql += m_vsFields[nCount].sFieldName;

                            nRetCount++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return sRetSql;
        }



        /*! \brief EscapeSqlValue 
         * 
         * Doubles the single quotes of a value placed inside an SQL string literal.
         * @returns    The escaped value.
         *
        */
        private static string EscapeSqlValue(string sValue)
        {
            // A null value passes through; concatenated into SQL it adds nothing, so the callers'
            // literal becomes ''.
            if (sValue == null)
            {
                return null;
            }

            // Example: O'Brien becomes O''Brien, which SQLite reads back inside quotes as O'Brien.
            // Only values are escaped; field names and ORDER BY text are inserted by callers as
            // given.
            return sValue.Replace("'", "''");
        }



        /*! \brief CreateIfNotExist 
         * 
         * Creates the table for the item type when no connection is open.
         *
        */
        public void CreateIfNotExist()
        {
            lock (GetLocker())
            {
                // Acts only when no connection is open; with one already open it returns without
                // touching the table.
                if (database == null)
                {
                    // The new item exists only to supply the table name for the log line.
                    T item = new T();

                    Logger.LogInfo("GenericDBFunctions", "CreateIfNotExist for {0}", item.m_sTableName);

                    createDatabaseRaw();
                    // The connection is closed right away, so the call leaves only the created
                    // table behind.
                    internalClose();
                }
            }
        }



        /*! \brief GetItems 
        * 
        * Returns all items of the table.
        * 
        * @returns An Enumerable of type T. 
        *
       */
        public List<T> GetItems()
        {
            // Stays null when the table is missing or anything throws, so callers get null in
            // those cases; an existing empty table gives an empty list.
            List<T> vRetList = null;

            try
            {
                lock (GetLocker())
                {

                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                var table = database.Table<T>();
                                Debug.Assert(table != null);

                                var asyncPosts = table.Select(i => i);
                                // ToList runs the query now, while the connection is still open,
                                // so the rows survive the close that follows.
                                var posts = asyncPosts.ToList();

                                internalClose();
                                vRetList = posts;
                            }
                            else
                            {
                                internalClose();
                            }
                        }
                        finally
                        {
                            // The finally closes the connection on every path, including when the
                            // query throws; the exception then reaches the outer catch.
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);

                vRetList = null;
            }

            return vRetList;
        }



        /*! \brief GetItemsOrderBy 
        * 
        * Returns all items ordered descending by the given field.
        * 
        * @returns An Enumerable of type T. 
        *
       */
        public IEnumerable<T> GetItemsOrderBy(string sOrderBy)
        {
            IEnumerable<T> itemsFromDB = null;
            string sSelectSql = "";

            try
            {
                T compareTo = new T();

                // Example: table Person and sOrderBy Age give SELECT * FROM Person Order By Age
                // DESC;. sOrderBy is inserted as is, so several columns are allowed, but DESC
                // binds only to the last: Age, Name sorts Age ascending and Name descending.
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " Order By ";
                sSelectSql += sOrderBy;
                sSelectSql += " DESC;";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        using (database)
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                try
                                {
                                    // ExecuteQuery fills a list at once, so the rows survive the
                                    // close in the finally below.
                                    itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                                }
                                finally
                                {
                                    internalClose();
                                }
                            }

                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            // Null when the table is missing or an error was logged.
            return itemsFromDB;
        }



        /*! \brief GetItemsFromIdOfFieldORDERBY 
       * 
       * Returns the items whose field has the given value, ordered by the given field.
       * 
       * @returns An Enumerable of type T. 
       *
      */
        public IEnumerable<T> GetItemsFromIdOfFieldORDERBY(string sFieldName, string sFieldValue, string sOrderBy)
        {
            IEnumerable<T> itemsFromDB = null;
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                // Example: field City, value Rome and order Name give SELECT * FROM Person WHERE
                // City='Rome' Order By Name;, which SQLite sorts ascending since no direction is
                // added.
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " WHERE ";
                sSelectSql += sFieldName;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValue);
                sSelectSql += "' Order By ";
                sSelectSql += sOrderBy;
                sSelectSql += ";";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                // The value goes in as a quoted text literal; for a column with
                                // numeric affinity SQLite converts the literal, so '5' still
                                // matches 5.
                                itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                            }

                            internalClose();
                        }
                        finally
                        {
                            // Closing in both the body and the finally is harmless because
                            // internalClose does nothing once database is null.
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return itemsFromDB;
        }



        /*! \brief GetItemsFromIdOfField 
        * 
        * Returns the items whose field has the given value.
        * 
        * @returns An Enumerable of type T. 
        *
       */
        public List<T> GetItemsFromIdOfField(string sFieldName, string sFieldValue)
        {
            // Null when the table is missing or on error, an empty list when no row matches.
            List<T> itemsFromDB = null;
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                // Example: field City with value O'Hara builds SELECT * FROM Person WHERE
                // City='O''Hara';.
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " WHERE ";
                sSelectSql += sFieldName;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValue);
                sSelectSql += "';";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                            }

                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return itemsFromDB;
        }



        /*! \brief GetItemsFromIdOfTwoField 
        * 
        * Returns the items whose two fields both have the given values.
        * 
        * @returns An Enumerable of type T. 
        *
       */
        public IEnumerable<T> GetItemsFromIdOfTwoField(string sFieldName, string sFieldValue, string sFieldNameTwo, string sFieldValueTwo)
        {
            IEnumerable<T> itemsFromDB = null;
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                // Both conditions must hold: Type with A and Owner with 7 build SELECT * FROM
                // Person WHERE Type='A' AND Owner='7';.
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " WHERE ";
                sSelectSql += sFieldName;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValue);
                sSelectSql += "' AND ";
                sSelectSql += sFieldNameTwo;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValueTwo);
                sSelectSql += "';";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                            }

                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return itemsFromDB;
        }



        /*! \brief GetItemsFromIdOfTwoFieldWithOr 
        * 
        * Returns the items where either of the two fields has its given value.
        * 
        * @returns An Enumerable of type T. 
        *
       */
        public IEnumerable<T> GetItemsFromIdOfTwoFieldWithOr(string sFieldName, string sFieldValue, string sFieldNameTwo, string sFieldValueTwo)
        {
            IEnumerable<T> itemsFromDB = null;
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                // Rows meeting either condition are returned, each once even when both conditions
                // hold: ... WHERE Type='A' OR Owner='7';.
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " WHERE ";
                sSelectSql += sFieldName;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValue);
                sSelectSql += "' OR ";
                sSelectSql += sFieldNameTwo;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValueTwo);
                sSelectSql += "';";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                            }

                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return itemsFromDB;
        }



        /*! \brief SetNames 
         * 
         * Copies the table names and the field definitions of the given item.
         *
        */
        public void SetNames(T item)
        {
            int nCount = 0;
            int nMax = 0;

            // item must not be null; its table name is read for this log line before anything is
            // copied.
            Logger.LogInfo("GenericDBFunctions", "SetNames for table: {0}", item.m_sTableName);

            // GetSelectFieldsSql later relies on the m_sTableName and m_vsFields set here.
            this.m_sAPITableName = item.m_sAPITableName;
            this.m_sTableName = item.m_sTableName;
            this.m_sHumanReadableName = item.m_sHumanReadableName;
            this.m_sHumanReadablePluralName = item.m_sHumanReadablePluralName;


            nMax = item.m_vsFields.Count;
            for (nCount = 0; nCount < nMax; nCount++)
            {
                // Entries are appended without clearing, so a second call lists every field twice
                // and GetSelectFieldsSql then repeats each column.
                this.m_vsFields.Add(item.m_vsFields[nCount]);
            }
        }


        /*! \brief TableExists
         * 
         * Sees if a table name exists in the given database.
         * 
         * @returns true or false.
        */
        public bool TableExists(String tableName, SQLiteConnection connection)
        {

            try
            {
                // The mapping only shapes the returned rows; the method looks at nothing but how
                // many rows sqlite_master gave back.
                var mapping = new TableMapping(typeof(System.Data.SqlDbType));
                // The table name is a bound parameter, so it needs no escaping.
                var result = connection.Query(mapping, "SELECT * FROM sqlite_master WHERE type = 'table' AND name = ?", tableName);
                if (result == null)
                {
                    return false;
                }

                // Exactly one row means the table exists; zero rows, or any other count, is
                // treated as absent.
                switch (result.Count)
                {
                    case 0:
                        return false;
                    case 1:
                        return true;
                    default:
                        return false;
                }
            }
            catch (Exception ex)
            {
                // A failing query is logged and reported as a missing table, so callers skip their
                // work instead of throwing.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);

                return false;
            }
        }


        /*! \brief CheckTableExists
         * 
         * Sees if a table name exists in the given database.
         * 
         * @returns true or false.
        */
        public bool CheckTableExists(String tableName)
        {
            // The table name comes from the caller, but the connection checked is the one
            // createDatabaseRaw opens, which has also just created T's own table.
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {

                    try
                    {
                        if (TableExists(tableName, database))
                        {
                            internalClose();
                            return true;
                        }
                        else
                        {
                            internalClose();
                        }
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }

            // Also reached when no connection could be opened.
            return false;
        }



        /*! \brief CheckThisTableExists
         * 
         * Sees if table name exists in the given database.
         * 
         * @returns true or false.
        */
        public bool CheckThisTableExists()
        {
            // Since createDatabaseRaw runs CreateTable for T first, this mostly returns false when
            // opening or creating failed.
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {

                    try
                    {
                        var item = new T();
                        if (TableExists(item.m_sTableName, database))
                        {
                            internalClose();
                            return true;
                        }
                        else
                        {
                            internalClose();
                        }
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }

            return false;
        }



        /*! \brief GetCount 
         * 
         * Counts the items in the table.
         * @returns    An integer with the number of items in the table.
         *
        */
        public int GetCount()
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {

                    try
                    {
                        var compareTo = new T();

                        if (TableExists(compareTo.m_sTableName, database))
                        {
                            // Table<T>().Count() lets SQLite count the rows instead of loading
                            // them.
                            int nCount = database.Table<T>().Count();
                            internalClose();
                            return nCount;
                        }
                        else
                        {
                            internalClose();
                        }
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }

            // 0 also covers a missing table or a connection that could not be opened, so the
            // result alone cannot tell an empty table from those cases.
            return 0;
        }



        /*! \brief GetCountFromIdOfField 
         * 
         * Counts the items whose field has the given value.
         * @returns    An integer with the number of matching items.
         *
        */
        public int GetCountFromIdOfField(string sFieldName, string sFieldValue)
        {
            IEnumerable<T> itemsFromDB = null;
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " WHERE ";
                sSelectSql += sFieldName;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValue);
                sSelectSql += "';";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                // Unlike GetCount, the matching rows are all loaded as T objects
                                // and counted in memory afterwards.
                                itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                            }

                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            // Null means a missing table or a logged error, both reported as 0.
            if (itemsFromDB != null)
            {
                return itemsFromDB.Count();
            }

            return 0;
        }



        /*! \brief GetItemList
         * 
         * Gets the items with the given ID.
         * 
         * @returns An Enumerable of type T.
         * 
        */
        public IEnumerable<T> GetItemList(string ID)
        {
            IEnumerable<T> itemsFromDB = null;
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                sSelectSql = "SELECT * FROM ";
                sSelectSql += compareTo.m_sTableName;
                // Matches on the ID column only: ID abc builds SELECT * FROM Person WHERE
                // ID='abc';.
                sSelectSql += " WHERE ID='";
                sSelectSql += EscapeSqlValue(ID);
                sSelectSql += "';";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                itemsFromDB = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<T>();
                            }

                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return itemsFromDB;
        }



        /*! \brief GetItemFieldIntValue 
          * 
          * Returns the value of the field at the given index of the item as an integer.
          *
         */
        public int GetItemFieldIntValue(int nPdx, object paramA)
        {
            int iRetVal = 0;
            // The unboxing cast needs the stored object to be exactly an int, so this serves
            // fields typed int; a long field holding a boxed long, or an index past the field list
            // that yields null, throws.
            iRetVal = (int)getItemFieldValue(nPdx, paramA);
            return iRetVal;
        }



        /*! \brief GetItemFieldDoubleValue 
          * 
          * Returns the value of the field at the given index of the item as a double.
          *
         */
        public double GetItemFieldDoubleValue(int nPdx, object paramA)
        {
            double fRetVal = 0;
            // Needs a boxed double, so it works for fields typed double.
            fRetVal = (double)getItemFieldValue(nPdx, paramA);
            return fRetVal;
        }



        /*! \brief GetItemFieldBooleanValue 
          * 
          * Returns the value of the field at the given index of the item as a boolean.
          *
         */
        public bool GetItemFieldBooleanValue(int nPdx, object paramA)
        {
            bool bRetVal = false;
            // Needs a boxed bool, as produced for fields typed bool.
            bRetVal = (bool)getItemFieldValue(nPdx, paramA);
            return bRetVal;
        }



        /*! \brief GetItemFieldStringValue 
          * 
          * Returns the value of the field at the given index of the item as a string.
          *
         */
        public String GetItemFieldStringValue(int nPdx, object paramA)
        {
            String sRetVal = "";
            // A reference cast: string fields give their text, an index past the field list gives
            // null, and any boxed number or bool throws.
            sRetVal = (String)getItemFieldValue(nPdx, paramA);
            return sRetVal;
        }



        /*! \brief GetItemIdStringValue 
          * 
          * Returns the ID of the given item as a string.
          *
         */
        public string GetItemIdStringValue(object item)
        {
            // item must be a GenericItem or the cast throws; the ID is read by its field name
            // through GetStringValue.
            GenericItem gItem = (GenericItem)item;
            return gItem.GetStringValue("ID");
        }



        /*! \brief getItemFieldValue 
          * 
          * Returns the value of the field at the given index of the item,
          * or a default value for the field type when it has none.
          *
         */
        public virtual object getItemFieldValue(int nPdx, object paramA)
        {
            object objRet = null;
            // The cast throws for objects that are not GenericItem; null casts through and is
            // caught by the check below.
            GenericItem gItem = (GenericItem)paramA;

            if (gItem == null)
            {
                return objRet;
            }

            if (gItem.m_vsFields == null)
            {
                return objRet;
            }

            // An index at or past the field count returns null; with three fields, index 3 gives
            // null.
            if (gItem.m_vsFields.Count <= nPdx)
            {
                return objRet;
            }


            // Type names must match exactly in lower case: string, double, int, long or bool. Each
            // branch reads the value by field name with the matching getter.
            if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("string") == 0)
            {
                objRet = gItem.GetStringValue(gItem.m_vsFields[nPdx].sFieldName);
            }

            if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("double") == 0)
            {
                objRet = gItem.GetDoubleValue(gItem.m_vsFields[nPdx].sFieldName);
            }

            if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("int") == 0)
            {
                objRet = gItem.GetInt32Value(gItem.m_vsFields[nPdx].sFieldName);
            }

            if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("long") == 0)
            {
                objRet = gItem.GetInt64Value(gItem.m_vsFields[nPdx].sFieldName);
            }

            if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("bool") == 0)
            {
                objRet = gItem.GetBoolValue(gItem.m_vsFields[nPdx].sFieldName);
            }


            // Defaults when the getter gave null: an empty string for string, 0.0 for double,
            // false for bool, and a boxed int 0 for both int and long, so a missing long comes
            // back as an int, not a long.
            if (objRet == null)
            {
                if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("string") == 0)
                {
                    objRet = "";
                }

                if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("double") == 0)
                {
                    objRet = 0.0;
                }

                if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("int") == 0)
                {
                    objRet = 0;
                }

                if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("long") == 0)
                {
                    objRet = 0;
                }

                if (gItem.m_vsFields[nPdx].sFieldType.CompareTo("bool") == 0)
                {
                    objRet = false;
                }
            }

            // A type name outside the five known ones leaves objRet null, and the empty string is
            // returned.
            if (objRet == null)
            {
                return "";
            }

            return objRet;
        }



        /*! \brief UpdateEditted 
        * 
        * Clears the sync pending flag of the given item.
        *
       */
        public void UpdateEditted(GenericItem gItem)
        {
            if (gItem != null)
            {
                // Example: table Person and ID 42 build UPDATE Person SET SyncPending=0 WHERE
                // ID='42';. The table comes from the item, yet ExecuteNonQuery runs the statement
                // only when T's table exists.
                string sSql = "UPDATE ";
                sSql += gItem.m_sTableName;
                sSql += " SET SyncPending=0 WHERE ID='";
                sSql += EscapeSqlValue(Convert.ToString(gItem.ID));
                sSql += "';";

                ExecuteNonQuery(sSql);
            }
        }



        /*! \brief DetermineUpdateItems 
        * 
        * Returns the given items whose ID already exists in the database items.
        *
       */
        private List<T> DetermineUpdateItems(List<T> itemsGiven, List<T> itemsFromDB)
        {
            List<T> itemsToUpdate = new List<T>();
            Dictionary<string, T> uniqueItemsToUpdate = new Dictionary<string, T>();

            // First, add all matching items to the unique list to update
            foreach (var itemFromDB in itemsFromDB)
            {
                // Outer loop over database rows, inner loop over given items, so the work grows
                // with the product of both counts.
                string itemFromDBID = GetItemIdStringValue(itemFromDB);

                foreach (var itemGiven in itemsGiven)
                {
                    string itemGivenID = GetItemIdStringValue(itemGiven);

                    // The dictionary keeps the first given item for each ID. Example: given IDs 1,
                    // 2, 1 against database IDs 1, 3 yield one item, the first one with ID 1.
                    if (itemGivenID.Equals(itemFromDBID) && !uniqueItemsToUpdate.ContainsKey(itemGivenID))
                    {
                        uniqueItemsToUpdate.Add(itemGivenID, itemGiven);
                    }
                }
            }

            // Add the unique items to update
            foreach (var item in uniqueItemsToUpdate)
            {
                itemsToUpdate.Add(item.Value);
            }

            return itemsToUpdate;
        }



        /*! \brief DetermineSaveItems 
        * 
        * Returns the given items whose ID does not exist in the database items yet.
        *
       */
        private List<T> DetermineSaveItems(List<T> itemsGiven, List<T> itemsFromDB)
        {
            List<T> itemsToSave = new List<T>();
            Dictionary<string, T> uniqueItemsToSave = new Dictionary<string, T>();

            foreach (var itemGiven in itemsGiven)
            {
                bool bFound = false;
                string itemGivenID = GetItemIdStringValue(itemGiven);

                foreach (var itemFromDB in itemsFromDB)
                {
                    string itemFromDBID = GetItemIdStringValue(itemFromDB);

                    if (itemGivenID.Equals(itemFromDBID))
                    {
                        // bFound stays true once any database row matches; the loop goes on
                        // scanning regardless.
                        bFound = true;
                    }
                }

                // Example: given IDs 4, 5, 4 against database IDs 1, 2 yield the first item with
                // ID 4 and the item with ID 5.
                if ((!bFound) && !uniqueItemsToSave.ContainsKey(itemGivenID))
                {
                    uniqueItemsToSave.Add(itemGivenID, itemGiven);
                }
            }

            foreach (var item in uniqueItemsToSave)
            {
                itemsToSave.Add(item.Value);
            }

            return itemsToSave;
        }




        /*! \brief UpdateManyItems 
        * 
        * Updates the given items that already exist in the database in one transaction.
        * @returns    The given items that are not in the database yet, or null.
        *
       */
        public List<T> UpdateManyItems(List<T> itemsGiven)
        {
            // Empty input returns null at once, before any database access.
            if (itemsGiven.Count == 0)
            {
                return null;
            }

            int nCount = 0;
            int nMax = itemsGiven.Count;
            int nSqlCount = 0;
            int nSqlMax = 0;
            int nFieldCount = 0;
            List<T> retItems = null;

            int nBuffer = nMax / 10;
            // The table name comes from the first given item, while the column list below comes
            // from a new T(), so both must describe the same table.
            string sTableName = itemsGiven[0].m_sTableName;

            if (nBuffer < 10)
            {
                nBuffer = 10;
            }


            try
            {
                string sRawSql = "UPDATE ";
                T item = new T();

                if (item.m_vsFields == null)
                {
                    return null;
                }

                // GetItems takes the lock and closes the connection itself, so it runs before the
                // lock below. If it returns null, the loops over it throw and the catch logs the
                // error, and null is returned.
                List<T> itemsFromDB = (List<T>)GetItems();

                List<T> itemsToUpdate = DetermineUpdateItems(itemsGiven, itemsFromDB);
                // retItems stays null when every given item already exists; otherwise it lists the
                // new ones for the caller to insert.
                if (itemsToUpdate.Count != itemsGiven.Count)
                {
                    retItems = DetermineSaveItems(itemsGiven, itemsFromDB);
                }

                nMax = itemsToUpdate.Count;

                sRawSql += sTableName;
                sRawSql += " SET ";
                nSqlMax = item.m_vsFields.Count;
                nFieldCount = 0;
                // Builds one statement reused for every item. Example: fields ID, Name, Age give
                // UPDATE Person SET Name = ?, Age = ? WHERE ID=?.
                for (nSqlCount = 0; nSqlCount < nSqlMax; nSqlCount++)
                {
                    if (item.m_vsFields[nSqlCount].sFieldName.Equals("ID") == false)
                    {
                        if (nFieldCount > 0)
                        {
                            sRawSql += ", ";
                        }
                        sRawSql += item.m_vsFields[nSqlCount].sFieldName;
                        sRawSql += " = ?";
                        nFieldCount++;
                    }
                }
                sRawSql += " WHERE ID=?";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {
                        try
                        {
                            item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {

                                // All updates share one transaction, committed once after the
                                // loop.
                                database.BeginTransaction();

                                for (nCount = 0; nCount < nMax; nCount++)
                                {
                                    object objectValue = null;
                                    List<object> objects = new List<object>();

                                    // Values are gathered in the item's field order, which must be
                                    // the order used for the SET list above so each placeholder
                                    // gets its own column's value.
                                    nSqlMax = itemsToUpdate[nCount].m_vsFields.Count;
                                    for (nSqlCount = 0; nSqlCount < nSqlMax; nSqlCount++)
                                    {
                                        if (itemsToUpdate[nCount].m_vsFields[nSqlCount].sFieldName.Equals("ID"))
                                        {
                                            objectValue = getItemFieldValue(nSqlCount, itemsToUpdate[nCount]);
                                        }
                                        else
                                        {
                                            objects.Add(getItemFieldValue(nSqlCount, itemsToUpdate[nCount]));
                                        }
                                    }
                                    // The ID is appended last to fill the WHERE placeholder; an
                                    // item whose field list has no ID entry is skipped.
                                    if (objectValue != null)
                                    {
                                        objects.Add(objectValue);
                                        database.CreateCommand(sRawSql, objects.ToArray()).ExecuteNonQuery();
                                    }
                                }
                                database.Commit();
                                internalClose();
                            }
                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return retItems;
        }


        /// <summary>
        /// Calls ConvertDates on each item in place; an empty list returns straight away.
        /// </summary>
        public void ConvertManyDates(List<T> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            int nCount = 0;
            int nMax = items.Count;

            for (nCount = 0; nCount < nMax; nCount++)
            {
                items[nCount].ConvertDates();
            }
        }



        /// <summary>
        /// Removes every row of T's table through sqlite-net's DeleteAll while keeping the table;
        /// nothing happens when the table is missing or no connection opens.
        /// </summary>
        public void DeleteAllThisTablesItems()
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {

                    try
                    {
                        var item = new T();

                        if (TableExists(item.m_sTableName, database))
                        {
                            database.DeleteAll<T>();
                        }

                        internalClose();
                        return;
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }
        }


        /*! \brief DeleteItem 
         * 
         * Deletes an item from the database based upon its ID.
         * @param ID The ID of the item to delete.
         * @returns    An integer with the number of items deleted (should be 1).
         *
        */
        public int DeleteItem(string ID)
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {

                    try
                    {
                        var item = new T();

                        if (TableExists(item.m_sTableName, database))
                        {
                            // sqlite-net's Delete<T> matches the primary key of T's mapping and
                            // returns the number of rows removed, 0 when the ID is absent.
                            int iRes = database.Delete<T>(ID);
                            internalClose();
                            return iRes;
                        }
                        else
                        {
                            internalClose();
                        }
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }

            // 0 also covers a missing table or a connection that could not be opened.
            return 0;
        }



        /*! \brief DeleteItemsOfField 
         * 
         * Deletes the items whose field has the given value.
         *
        */
        public void DeleteItemsOfField(string sFieldName, string sFieldValue)
        {
            string sSelectSql = "";

            T compareTo = new T();

            try
            {
                // Example: field Owner and value 7 build DELETE FROM Person WHERE Owner='7';,
                // removing every matching row.
                sSelectSql = "DELETE FROM ";
                sSelectSql += compareTo.m_sTableName;
                sSelectSql += " WHERE ";
                sSelectSql += sFieldName;
                sSelectSql += "='";
                sSelectSql += EscapeSqlValue(sFieldValue);
                sSelectSql += "';";

                lock (GetLocker())
                {
                    if (database == null)
                    {
                        createDatabaseRaw();
                    }

                    if (database != null)
                    {

                        try
                        {
                            var item = new T();
                            if (TableExists(item.m_sTableName, database))
                            {
                                database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteNonQuery();
                            }

                            internalClose();
                        }
                        finally
                        {
                            internalClose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so callers cannot tell from this method
                // whether rows were removed.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return;
        }


        /*! \brief ExecuteCommand 
        * 
        * Runs the given query and maps the rows to the given type.
        * @returns    A list of the rows, or null when the table does not exist.
        *
       */
        public List<G> ExecuteCommand<G>(string sSelectSql)
        {
            // Runs any SQL on the shared connection and maps each row's columns to G by name
            // through sqlite-net; the query runs only when T's own table exists, whichever tables
            // the SQL names.
            List<G> listItem = null;

            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    try
                    {
                        var item = new T();
                        if (TableExists(item.m_sTableName, database))
                        {
                            listItem = database.CreateCommand(sSelectSql, new Object[] { 1 }).ExecuteQuery<G>();
                        }

                        internalClose();
                        // Null when T's table is missing, an empty list when the query matched
                        // nothing.
                        return listItem;
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }

            return listItem;
        }


        /*! \brief ExecuteNonQuery 
        * 
        * Runs the given statement when the table exists.
        *
       */
        public void ExecuteNonQuery(string sQuerySql)
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    try
                    {
                        var item = new T();
                        if (TableExists(item.m_sTableName, database))
                        {
                            // Any statement can be passed, but it runs only when T's table exists
                            // and is skipped otherwise. Exceptions are not caught here and reach
                            // the caller after the finally closes the connection.
                            database.CreateCommand(sQuerySql, new Object[] { 1 }).ExecuteNonQuery();
                        }

                        internalClose();
                        return;
                    }
                    finally
                    {
                        internalClose();
                    }
                }
            }
        }


        /*! \brief ExecuteGenericQuery
        * 
        * This function returns a generic database query
        * 
        * @returns    A List of Dictionaries<String, Object> one for each row.
        *
       */
        public List<Dictionary<string, object>> ExecuteGenericQuery(string sSql)
        {
            // ToList drains the deferred query, so the raw handle is closed and the lock released
            // before this returns.
            return ExecuteGenericDeferredQuery(sSql).ToList();
        }

        /// <summary>
        /// An iterator: nothing runs until enumeration starts, and the lock and the raw handle stay
        /// held until enumeration ends or the enumerator is disposed, so callers must finish or
        /// dispose it.
        /// </summary>
        public IEnumerable<Dictionary<string, object>> ExecuteGenericDeferredQuery(string sSql)
        {
            lock (GetLocker())
            {
                // The shared connection is closed first, so only this raw handle is open from this
                // object while the statement runs.
                internalClose();
                Logger.LogInfo("GenericDBbase", "Executing Query: {0}", sSql);
                SQLitePCL.sqlite3 aDataBase = null;

                if (nativeService == null)
                {
                    nativeService = new NativeService();
                }

                try
                {
                // Opens the file directly through the low-level API, apart from database. If
                // opening fails nothing is yielded and only the handle cleanup below runs.
                if (SQLite.SQLite3.Open(nativeService.GetConnectionFileName(2, -1, Radius360XGlobal.GetLoginUserName()),
                    out aDataBase) == SQLite.SQLite3.Result.OK)
                {
                    // Prepare2 throws on invalid SQL; nothing here catches it, so the exception
                    // reaches whoever is enumerating, after the finally blocks close the handle.
                    var stmt = SQLite.SQLite3.Prepare2(aDataBase, sSql);
                    try
                    {
                        string[] cols = new string[SQLite.SQLite3.ColumnCount(stmt)];

                        for (var n = 0; n < cols.Length; n++)
                        {
                            // Column names become the row keys; two result columns with the same
                            // name, such as a.ID and b.ID, make row.Add throw, so such queries
                            // need aliases.
                            var name = SQLite.SQLite3.ColumnName16(stmt, n);
                            cols[n] = name;
                        }

                        // Each step that returns a row yields one new dictionary; Done or an error
                        // result ends the loop without an exception.
                        while ((SQLite.SQLite3.Step(stmt) == SQLite.SQLite3.Result.Row))
                        {
                            var row = new Dictionary<string, object>();
                            for (int i = 0; i < cols.Length; i++)
                            {
                                var colType = SQLite.SQLite3.ColumnType(stmt, i);
                                Type resultType;
                                switch (colType)
                                {
                                    case SQLite.SQLite3.ColType.Text:
                                        resultType = typeof(string);
                                        break;
                                    case SQLite.SQLite3.ColType.Integer:
                                        // Integer values are read through ColumnInt64, so the
                                        // dictionary holds a boxed Int64.
                                        resultType = typeof(long);
                                        break;
                                    case SQLite.SQLite3.ColType.Float:
                                        resultType = typeof(double);
                                        break;
                                    default:
                                        // Null and Blob values land here. ReadCol returns null for
                                        // Null and reads a Blob as a byte array.
                                        resultType = typeof(byte[]);
                                        break;
                                }
                                object colVal = ReadCol(stmt, i, colType, resultType);
                                row.Add(cols[i], colVal);
                            }
                            yield return row;
                        }

                    }
                    finally
                    {
                        // Finalize runs when enumeration ends, even when it stops early, before
                        // the handle below is closed.
                        SQLite.SQLite3.Finalize(stmt);
                    }

                }

                }
                finally
                {
                if (aDataBase != null)
                {
                    // Same delay rule as internalClose: only values above 10 ms cause a wait.
                    if (GenericItemBase.mg_nCloseDelay > 10)
                    {
                        System.Threading.Thread.Sleep(GenericItemBase.mg_nCloseDelay);
                    }
                    SQLite.SQLite3.Close(aDataBase);
                    aDataBase = null;
                }
                }
            }
        }

        private object ReadCol(SQLitePCL.sqlite3_stmt stmt, int index, SQLite.SQLite3.ColType type, Type clrType)
        {
            // Null is checked before the requested type, so an SQL NULL comes back as null
            // whatever clrType says.
            if (type == SQLite.SQLite3.ColType.Null)
            {
                return null;
            }
            else  if (clrType == typeof(String))
            {
                return SQLite.SQLite3.ColumnString(stmt, index);
            }
            else if (clrType == typeof(Int32))
            {
                return SQLite.SQLite3.ColumnInt(stmt, index);                
            }
            else if (clrType == typeof(Boolean))
            {
                // Boolean is true only for the integer 1; 2 or -1 read as false.
                return SQLite.SQLite3.ColumnInt(stmt, index) == 1;
            }
            else if (clrType == typeof(double))
            {
                return SQLite.SQLite3.ColumnDouble(stmt, index);
            }
            else if (clrType == typeof(float))
            {
                return (float)SQLite.SQLite3.ColumnDouble(stmt, index);
            }
            else if (clrType == typeof(Int64))
            {
                return SQLite.SQLite3.ColumnInt64(stmt, index);
            }
            else if (clrType == typeof(UInt32))
            {
                return (uint)SQLite.SQLite3.ColumnInt64(stmt, index);
            }
            else if (clrType == typeof(decimal))
            {
                // decimal is read through double, so it carries only double precision.
                return (decimal)SQLite.SQLite3.ColumnDouble(stmt, index);
            }
            else if (clrType == typeof(Byte))
            {
                return (byte)SQLite.SQLite3.ColumnInt(stmt, index);
            }
            else if (clrType == typeof(UInt16))
            {
                return (ushort)SQLite.SQLite3.ColumnInt(stmt, index);
            }
            else if (clrType == typeof(Int16))
            {
                return (short)SQLite.SQLite3.ColumnInt(stmt, index);
            }
            else if (clrType == typeof(sbyte))
            {
                return (sbyte)SQLite.SQLite3.ColumnInt(stmt, index);
            }
            else if (clrType == typeof(byte[]))
            {
                return SQLite.SQLite3.ColumnByteArray(stmt, index);
            }
            else
            {
                // Types outside this list throw. ExecuteGenericDeferredQuery passes string, long,
                // double or byte[] here, so none of those reaches this branch.
                throw new NotSupportedException("Don't know how to read " + clrType);
            }
        }


        /*! \brief ExecuteSingleIntColumnRow
        * 
        * Runs a query that returns a single integer column with the expected name.
        * 
        * @returns    The integer of the first row, or 0.
        *
       */
        public int ExecuteSingleIntColumnRow(string sSql, string sExpectedSingleColumnRowName)
        {
            // Example: SELECT COUNT(*) AS Total FROM Person with expected name Total returns the
            // count; a different column name, a second column or no rows give 0.
            int nRetVal = 0;

            try
            {
                lock (GetLocker())
                {
                    internalClose();
                    Logger.LogInfo("GenericDBbase", "Executing Single Column Row Query: {0}", sSql);
                    SQLitePCL.sqlite3 aDataBase = null;

                    if (nativeService == null)
                    {
                        nativeService = new NativeService();
                    }

                    if (SQLite.SQLite3.Open(nativeService.GetConnectionFileName(2, -1,
                            Radius360XGlobal.GetLoginUserName()),
                        out aDataBase) == SQLite.SQLite3.Result.OK)
                    {
                        var stmt = SQLite.SQLite3.Prepare2(aDataBase, sSql);
                        try
                        {
                            string[] cols = new string[SQLite.SQLite3.ColumnCount(stmt)];

                            for (var n = 0; n < cols.Length; n++)
                            {
                                var name = SQLite.SQLite3.ColumnName16(stmt, n);
                                cols[n] = name;
                            }

                            // The name check is an exact, case-sensitive match, and only the first
                            // row is read.
                            if ((cols.Length == 1) && (cols[0].Equals(sExpectedSingleColumnRowName)) && (SQLite.SQLite3.Step(stmt) == SQLite.SQLite3.Result.Row))
                            {
                                nRetVal = SQLite.SQLite3.ColumnInt(stmt, 0);
                            }
                        }
                        finally
                        {
                           SQLite.SQLite3.Finalize(stmt);
                        }
                    }

                    if (aDataBase != null)
                    {
                        if (GenericItemBase.mg_nCloseDelay > 10)
                        {
                            System.Threading.Thread.Sleep(GenericItemBase.mg_nCloseDelay);
                        }
                        SQLite.SQLite3.Close(aDataBase);
                        aDataBase = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including invalid SQL thrown by Prepare2, are logged here and leave the
                // result at 0.
                BaseViewModel.AppErrorLogs(ex, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name);
            }

            return nRetVal;
        }
    }
}
