/*
 * Extends NonIdDB so it can wrap an already open SQLiteConnection passed to SetDatabase, and adds
 * a full-table read that, unlike the save methods, returns its list without calling internalClose,
 * leaving the connection open.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using BelraTro.Models;

namespace BelraTro
{
    public class NonIdExternalDB<T> : NonIdDB<T> where T : NonIdItem, new()
    {
        public NonIdExternalDB() : base() { }

        public NonIdExternalDB(SQLiteConnection database)
        {
            SetDatabase(database);
        }

        public IEnumerable<T> GetItemsNoClose()
        {
            lock (GetLocker())
            {
                if (database == null)
                {
                    createDatabaseRaw();
                }

                if (database != null)
                {
                    return database.Table<T>().Select(i => i).ToList<T>();
                }
            }

            return null;
        }

        
    }
}
