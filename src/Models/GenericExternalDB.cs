/*
 * Lets GenericDB work on a caller-supplied SQLiteConnection and read every row of T without
 * calling internalClose. It shares GenericDB<T>'s lock, since both derive from GenericDBbase<T>
 * with the same T.
 */
using Microsoft.Maui;
using Microsoft.Maui.Animations;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using SQLite;
using static SQLite.SQLite3;

namespace BelraTro.Models
{
    public class GenericExternalDB<T> : GenericDB<T> where T : GenericItem, new()
    {
        public GenericExternalDB()
        {
        }

        public GenericExternalDB(SQLiteConnection database)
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
                    return (from i in database.Table<T>() select i).ToList();
                }

                return null;
            }
        }
    }
}
