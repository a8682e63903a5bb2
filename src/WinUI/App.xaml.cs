/*
 * Windows entry point for the MAUI app. After the XAML components are initialised, the constructor
 * opens the per-program SQLite file in the app's local data folder. It looks for a UserProgram row
 * flagged as current and, if it finds one, pushes that row's login name into Radius360XGlobal.
 * TableExists checks sqlite_master first, so a database without that table is only logged. SQLite
 * and other errors raised while reading are logged rather than rethrown.
 */
using Microsoft.UI.Xaml;
using BelraTro;
using BelraTro.Models;

// To learn more about WinUI, the WinUI project structure,
// and more about our project templates, see: http://aka.ms/winui-project-info.

namespace BelraTro.WinUI;

public partial class App : MauiWinUIApplication
{ 
    /// <summary>
    /// Initializes the singleton application object.  This is the first line of authored code
    /// executed, and as such is the logical equivalent of main() or WinMain().
    /// </summary>
    public App()
    {
        this.InitializeComponent();
        // The local folder path is computed before the MAUI app is built, so the stored login name
        // is set at this early point in startup.
        SetGlobalUserName(GetFileLocation());
    }

    /// <summary>
    /// Returns the packaged app's local storage folder, which is where the SQLite file is looked
    /// up.
    /// </summary>
    public string GetFileLocation()
    {
        return Windows.Storage.ApplicationData.Current.LocalFolder.Path;
    }
    /// <summary>
    /// Hands app construction to the shared MauiProgram, so Windows-specific setup stays limited to
    /// this class.
    /// </summary>
    protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();

    private void SetGlobalUserName(string sDirPath)
    {
        string sFileName = "";
        // A missing folder ends the method silently, leaving the global login name unchanged.
        if (!Directory.Exists(sDirPath))
            return;

        Logger.LogInfo(
            "MainPage",
            "MainPage: Directory {0} exists.",
            sDirPath
        );
        Radius360XGlobal oLGlobal = new Radius360XGlobal();
        // The database file name is the program value from the global settings plus ".sqlite",
        // combined with the folder path.
        sFileName = oLGlobal.SKB.program;
        sFileName += ".sqlite";
        string fileName = Path.Combine(sDirPath, sFileName);
        try
        {
            if (fileName != null)
            {
                using (SQLite.SQLiteConnection oDB = new SQLite.SQLiteConnection(fileName, true))
                {
                    if (oDB != null)
                    {
                        // Checking the table first avoids querying a table the file does not yet
                        // contain.
                        bool bTableExists = App.TableExists(
                            new UserProgram().m_sTableName,
                            oDB
                        );
                        if (bTableExists)
                        {
                            // Every UserProgram row is loaded, and the loop below examines each
                            // one.
                            List<UserProgram> allCustommers = oDB.Table<UserProgram>()
                                .Select(i => i)
                                .ToList();
                            if (allCustommers != null && allCustommers.Count > 0)
                            {
                                foreach (UserProgram u in allCustommers)
                                {
                                    // Every row flagged 1 calls the setter, so if several rows are
                                    // flagged, the last one in table order determines the login
                                    // name.
                                    if (u.iscurrentuser == 1)
                                    {
                                        Radius360XGlobal.SetLoginUserNameOnly(u.loginusername);
                                    }
                                }
                            }
                        }
                        else
                        {
                            Logger.LogInfo("MainPage", "Program table does not exist.");
                        }
                    }
                }
            }
        }
        catch (SQLite.SQLiteException sqlex)
        {
            Logger.LogError("MainPage", "Error: {0}", sqlex.Message);
        }
        catch (Exception ex)
        {
            Logger.LogError("MainPage", "Error: {0}", ex.Message);
        }
    }

    /// <summary>
    /// Counts rows in sqlite_master whose type is 'table' and whose name is bound to the parameter.
    /// Only the count is used, not the row contents.
    /// </summary>
    public static bool TableExists(string tableName, SQLite.SQLiteConnection connection)
    {
        SQLite.TableMapping tableInfo = new SQLite.TableMapping(typeof(System.Data.SqlDbType));
        int count = connection.Query(tableInfo, "SELECT * FROM sqlite_master WHERE type = 'table' AND name = ?", tableName).Count;

        // A count of 0 returns false and 1 returns true. Any higher count throws an Exception
        // naming the table.
        if (count == 0)
        {
            return false;
        }
        else if (count == 1)
        {
            return true;
        }
        else
        {
            throw new Exception("More than one table by the name of " + tableName + " exists in the database.");
        }
    }

}
