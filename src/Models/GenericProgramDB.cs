/*
 * Keeps records of type T in a SQLite table on the connection that the native service opens with
 * index 3 for the logged-in user. Each read or write holds the base lock. It opens the connection
 * on demand through createDatabaseRaw and closes it with internalClose before returning, so the
 * connection lives only for one call. SaveItem uses GetItem to decide whether to insert under the
 * given ID, update, or insert under a new GUID.
 */
namespace BelraTro.Models
{
using System;
using BelraTro.Helpers;
using SQLite;

public class GenericProgramDB<T> : GenericDBbase<T> where T : GenericItem, new() {
	private BelraTro.Helpers.NativeService nativeService;
	public GenericProgramDB () 
	{
		nativeService = new BelraTro.Helpers.NativeService();
	}

    /// <summary>
    /// SetDatabase runs before CreateTable, so a failed CreateTable is only logged and the
    /// connection remains in place.
    /// </summary>
    public override void createDatabaseRaw () {

			if (nativeService == null) {
				nativeService = new BelraTro.Helpers.NativeService();
			}
			
			SetDatabase ( nativeService.GetConnection ( 3,-1, Radius360XGlobal.GetLoginUserName() ) );
			try {	
				database.CreateTable<T>();	
			}		
			catch ( SQLiteException oError ) {		
				Logger.LogError("GenericProgramDB", "Error of type SQLite: {0}",oError.Message);					
			}	
			catch (Exception oException) {
				Logger.LogError("GenericProgramDB", "Error: {0}",oException.Message);	
			}
	}

	/// <summary>
	/// The connection is closed under the lock before the store is deleted. Index 3 is the same one
	/// createDatabaseRaw opens.
	/// </summary>
	public override void DeleteDatabase ( ) {

		lock (GetLocker ()) {

			internalClose();

			
                if (nativeService == null) {
                    nativeService = new BelraTro.Helpers.NativeService();
                }
                nativeService.DeleteMasterDatabase(3, Radius360XGlobal.GetLoginUserName() );
        }
	}
    
    /// <summary>
    /// Goes through this object's m_vsFields and, for each entry tagged "string" whose value the
    /// item reports as null, sets it to "". For example, ("Name", "string") with a null Name
    /// becomes "". Entries with other tags are skipped.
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
	/// Gives null if no connection opens, if the table named by a fresh T is absent, if it has no
	/// rows, or if no row has this ID. Otherwise it gives the first match, normalized once the
	/// connection is closed.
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
					// sqlite-net translates this expression into a query on the ID column.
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
	/// With a non-empty ID, the item is inserted if GetItem finds no row with that ID and updated
	/// if it does. A null or empty ID is replaced by a new 36-character hyphenated GUID ("D" form)
	/// before the insert.
	/// </summary>
	public string SaveItem(T item)
	{
		//check if this is a duplicate (mutli-user db)
		
		if ( item.ID != null && item.ID.Length > 0 ) {
		
			// GetItem has already closed the connection and released the lock, so the insert below
			// reopens it.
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

		// Only reached if no connection could be opened. At that point a new GUID may have
		// replaced item.ID.
		return "";
	}	
}
}
