/*
 * Static wrapper that creates one NativeService with the class and forwards deletion, connection
 * and file-name calls to it unchanged, so callers need no service instance.
 */
namespace BelraTro.Models
{
public static class GenericDBNativeCalls {

  static BelraTro.Helpers.NativeService nativeService = new BelraTro.Helpers.NativeService();

    public static void DeleteMasterDatabase ( int tab, string uname ) {
      nativeService.DeleteMasterDatabase(tab, uname);
    }

    public static SQLite.SQLiteConnection GetConnection ( int dbIndex, int resourceID, string loginName ) {
      return nativeService.GetConnection(dbIndex, resourceID, loginName);
    }

    public static string GetConnectionFileName ( int nType, int resourceId, string loginName ) {
      return nativeService.GetConnectionFileName(nType, resourceId, loginName);
    }

}
}
