/*
 * Keeps records of type T in a SQLite table on the connection that the native service opens with
 * index 1 for the logged-in user. Every read or write takes the base lock. It opens the connection
 * through createDatabaseRaw when none is set and closes it with internalClose before returning, so
 * no connection stays open between calls. SaveItem calls GetItem to choose between inserting under
 * the given ID, updating, or inserting under a new GUID.
 */
namespace BelraTro.Models
{
using System;
using BelraTro.Helpers;
using SQLite;

public class GenericLayoutDB<T> : GenericDBbase<T> where T : GenericItem, new() {
	
	
    private BelraTro.Helpers.NativeService nativeService;
	public GenericLayoutDB () 
	{
		nativeService = new BelraTro.Helpers.NativeService();
	}

    /// <summary>
    /// The connection is set before CreateTable runs. A failing CreateTable is only logged, and the
    /// connection stays set for the caller.
    /// </summary>
    public override void createDatabaseRaw () {


			if (nativeService == null) {
				nativeService = new BelraTro.Helpers.NativeService();
			}
			
			SetDatabase ( nativeService.GetConnection(1, -1, Radius360XGlobal.GetLoginUserName() ) );
			try {	
				database.CreateTable<T>();	
			}
			
			catch ( SQLiteException oError ) {		
				Logger.LogError("GenericLayoutDB", "Error of type SQLite: {0}",oError.Message);					
			}	
			catch (Exception oException) {
				Logger.LogError("GenericLayoutDB", "Error: {0}",oException.Message);	
			}
	}

    	/// <summary>
    	/// Closes the connection under the lock before deleting. Index 1 here matches the one
    	/// createDatabaseRaw opens.
    	/// </summary>
    	public override void DeleteDatabase ( ) {

		lock (GetLocker ()) {

			internalClose();

			
            if (nativeService == null) {
                nativeService = new BelraTro.Helpers.NativeService();
            }
            nativeService.DeleteMasterDatabase(1, Radius360XGlobal.GetLoginUserName() );
        }
	}

    /// <summary>
    /// Walks this object's m_vsFields and looks only at entries tagged "string". When the item
    /// returns null for such a name, it is set to "", so an entry ("Name", "string") with a null
    /// value comes back as "". Entries with other tags are left as they are.
    /// </summary>
    public void NormalizeItem( ref T item ) {
		int    nIndex = 0;
		int    nItemCount = 0;

		nItemCount = m_vsFields.Count;

		for ( nIndex = 0; nIndex < nItemCount; nIndex++ ) {
			
			if ( m_vsFields[nIndex].sFieldType.CompareTo("string") == 0 ) {
				if ( item.GetStringValue( m_vsFields[nIndex].sFieldName ) == null ) {
					item.SetStringValue( m_vsFields[nIndex].sFieldName,"");
				}
			}

		}
	}


	/// <summary>
	/// Returns null when no connection opens, when the table named by a fresh T does not exist,
	/// when the table is empty, or when no row has this ID. Otherwise it returns the first match,
	/// normalized after the connection is closed.
	/// </summary>
	public T GetItem(string ID)
	{
		lock ( GetLocker () ) {
			if ( database == null )  {
				createDatabaseRaw();
			}
			if ( database != null ) {
                T item = new T();
				if (TableExists(item.m_sTableName,database))
				{
                    if (database.Table<T>().Count() == 0)
                    {
                        internalClose();
                        return null;
                    }
					// sqlite-net turns this lambda into a query on the ID column.
					var existingItem = database.Table<T>().Where(x => x.ID == ID);
					if (existingItem == null)
                    {
                        internalClose();
                        return null;
                    }
					if (existingItem.Count() == 0)
                    {
                        internalClose();
                        return null;
                    }
					T returnItem = existingItem.FirstOrDefault();
					internalClose();
                    NormalizeItem(ref returnItem);
					return returnItem;
				}
			}
		}	
		return null;	
	}

	/// <summary>
	/// A non-empty ID is looked up first. If no row has it, the item is inserted under that ID; if
	/// a row exists, that row is updated. A null or empty ID gets a new GUID in "D" form, 36
	/// characters with hyphens, which is written to item.ID before the insert.
	/// </summary>
	public string SaveItem(T item)
	{
		//check if this is a duplicate (mutli-user db)
		
		if ( item.ID != null && item.ID.Length > 0 ) {
		
			// GetItem has already released the lock and closed the connection, so this branch
			// opens it again.
			if ( GetItem (item.ID) == null ) {		
				lock ( GetLocker () ) {
					if ( database == null )  {
						createDatabaseRaw();
					}
					if ( database != null ) {
						database.Insert(item);
						internalClose();
						return item.ID;

					}
				}
			}

		
			lock ( GetLocker () ) {
				if ( database == null )  {
					createDatabaseRaw();
				}
				if ( database != null ) {
					//update
					database.Update(item);
					internalClose();

					return item.ID;
				}
			}
		}

		//if we are here, we have a new item
		Guid id = Guid.NewGuid();
		item.ID = id.ToString("D");
		lock ( GetLocker () ) {
			if ( database == null )  {
				createDatabaseRaw();
			}
			if ( database != null ) {
				database.Insert(item);
				internalClose();
				return item.ID;
			}
		}

		// Reached only when no connection could be opened. By then item.ID may already hold the
		// new GUID.
		return "";
	}
}
}
