using System;
using System.Linq.Expressions;
using System.Reflection;
#if WINDOWS
using Windows.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Windows.UI;
using Windows.ApplicationModel;
#endif
using System.IO;
using System.IO.Compression;
#if WINDOWS
using Windows.Media.Protection.PlayReady;
#endif
using Windows.Storage;
#if WINDOWS
using Windows.System.Profile;
#endif
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Storage;


namespace BelraTro.Helpers
{   
    public class NativeService
    {
        private const string SQLITE3_PROCESS_DATABASE_FILE = "SqliteSFADBaseAll.sqlite" ;
        Radius360XGlobal m_rxGlobals;

        /// <summary>
        /// File kinds for MasterDatabaseExists/DeleteMasterDatabase, in getFileName's numbering
        /// (1 the per-login layout file, 2 the per-login master file holding the company data).
        /// </summary>
        public enum DatabaseType
        {
            DT_LOCAL_DATABASE = 1,
            DT_MASTER_DATABASE = 2,
            User = 1,
            Company = 2
        }

        public NativeService()
        {
            m_rxGlobals = BelraTro.App.GetGlobals();
        }

        public string GetPlatform()
        {
            return "UWP";
        }
        public string GetPath()
        {
            var storageFolderData = ApplicationData.Current;
            return storageFolderData.LocalFolder.Path;
        }

        public string GetConnectionFileName(int nType, int nResourceId, string sLoginName)
        {
            try
            {
                string sDirPath = getLocalDirPath();
                if (m_rxGlobals != null)
                {
                    string sFileName = getFileName(nType, sLoginName);
                    if (sFileName.Length == 0)
                    {
                        return "";
                    }
                    string path2 = System.IO.Path.Combine(sDirPath, sFileName);
                    return path2;
                }
                return string.Empty;
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
                return string.Empty;
            }
        }

        public void DeleteMasterDatabase(int nType, string sLoginName)
        {
            try
            {
                string sDirPath = getLocalDirPath();
                if (m_rxGlobals != null)
                {
                    string sFileName = getFileName(nType, sLoginName);
                    if (sFileName.Length == 0)
                    {
                        return;
                    }
                    string path2 = System.IO.Path.Combine(sDirPath, sFileName);
                    if (System.IO.File.Exists(path2))
                    {
                        String sSqliteTempBackupFN = "SqliteTempBackup";
                        sSqliteTempBackupFN += nType.ToString("D"); // SqliteTempBackup + (1) = "SqliteTempBackup1"
                        sSqliteTempBackupFN += ".sqlite";
                        string pathTempBackup = System.IO.Path.Combine(sDirPath, sSqliteTempBackupFN);
                        try
                        {
                            if (System.IO.File.Exists(pathTempBackup))
                            {
                                // Make sure the file is really modifiable
                                System.IO.File.SetAttributes(pathTempBackup, System.IO.FileAttributes.Normal);
                                Logger.LogInfo("SQLite_UWP", "DeleteMasterDatabase File: {0} Exists, D E L E T I N G", pathTempBackup);
                                System.IO.File.Delete(pathTempBackup);
                            }

                            System.IO.File.SetAttributes(path2, System.IO.FileAttributes.Normal);
                            System.IO.File.Copy(path2, pathTempBackup);
                            System.IO.File.SetAttributes(path2, System.IO.FileAttributes.Normal);
                            Logger.LogInfo("Sqlite_UWP", "DeleteMasterDatabase File: {0} Exists, D E L E T I N G", path2);
                            System.IO.File.Delete(path2);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("Sqlite_UWP", "DeleteMasterDatabase    E R R O R    D E L E T I N G    database: {0}", ex.Message);
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name, 
                    MethodInfo.GetCurrentMethod().Name);
            }
        }

        public SQLite.SQLiteConnection GetConnection(int nType, int nResourceId, string sLoginName)
        {
            try
            {
                string sDirPath = getLocalDirPath();
                SQLite.SQLiteConnection db = null;

                if (m_rxGlobals != null)
                {
                    string sFileName = getFileName(nType, sLoginName);
                    if (sFileName.Length == 0)
                    {
                        return null;
                    }
                    string path2 = System.IO.Path.Combine(sDirPath, sFileName);
                    try
                    {
                        if (path2 != null)
                        {
                            db = new SQLite.SQLiteConnection(path2);
                            return db;
                        }
                    }
                    catch (SQLite.SQLiteException sqliteExc)
                    {
                        Logger.LogError("SQLite_UWP", "Error: {0}", sqliteExc.Message);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("SQLite_UWP", "Error: {0}", ex.Message);
                    }
                }

                return null;
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
                return null;
            }
        }

        // Handles incoming Database zip file stream.
        // 1) Unzip the downloaded SQLite3 file and save it to SqliteInit sub-folder
        // 2)  Post process the database file.   Right now the only supported
        //        data flavor is entire DBASE which can copy straight over.
        //
        public void ProcessSqliteFile(System.IO.MemoryStream sqliteZipFileStream, string sBytesName,
            string sSuggestedFileName, string sLoginName)
        {
            try
            {
                // Unzip the downloaded file to write storage.
                if (sBytesName.Equals("BYTES_DATABASE"))
                {
                    using (ZipArchive ut_zipped = new System.IO.Compression.ZipArchive(sqliteZipFileStream))
                    {
                        Logger.LogInfo("SQLite_UWP", "ProcessSqliteFile: Bytes type Database processing.");

                        foreach (ZipArchiveEntry zFile in ut_zipped.Entries)
                        {
                            if (zFile.Name.EndsWith(".sqlite"))
                            {
                                using (var fileStream = zFile.Open())
                                {
                                    using (System.IO.MemoryStream dataStream = new System.IO.MemoryStream())
                                    {
                                        fileStream.CopyTo(dataStream);

                                        // Write out the master database file with the original data.
                                        string sDirPath = getLocalDirPath();
                                        string sEnsureItExists = System.IO.Path.Combine(sDirPath, "SqliteInit");
                                        if (!System.IO.Directory.Exists(sEnsureItExists))
                                        {
                                            System.IO.Directory.CreateDirectory(sEnsureItExists);
                                            Logger.LogInfo("SQLite_UWP", "ProcessSqliteFile: Directory SqliteInit did not exist.  Creating.");
                                        }
                                        string sDatabaseFilename = zFile.Name;
                                        sDatabaseFilename = SQLITE3_PROCESS_DATABASE_FILE;

                                        string sOutPath = System.IO.Path.Combine(sEnsureItExists, sDatabaseFilename);
                                        using (var fileOut = new FileStream(sOutPath, FileMode.Create))
                                        {
                                            dataStream.WriteTo(fileOut);
                                        }

                                        // Do this post-processing after we have successfully written it to local storage.
                                        string sFilename = getFileName((int)WSForms.GlobalMessages.DATABASE_TYPE.MASTER, sLoginName);
                                        if (sFilename.Length > 0)
                                        {
                                            ProcessFullDatabaseSqliteFile(sDirPath, sFilename, sOutPath);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Name,
            System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        public async Task CopyDemoDataFromLocal()
        {
            string sFileName = getFileName((int)WSForms.GlobalMessages.DATABASE_TYPE.MASTER, "DEMO");
            string deviceLocalPath = FileSystem.AppDataDirectory;
            string sOutPath = System.IO.Path.Combine(deviceLocalPath, sFileName);
            if (!(System.IO.File.Exists(sOutPath)))
            {
                using (Stream inputStream = await FileSystem.OpenAppPackageFileAsync(sFileName))
                {
                    using (FileStream outputStream = System.IO.File.Create(sOutPath))
                    {
                        inputStream.CopyTo(outputStream);
                    }
                }
            }
            // Copy the Layout database.
            string sFileNameLayout = getFileName((int)WSForms.GlobalMessages.DATABASE_TYPE.LAYOUT, "DEMO");
            string layoutOutPath = System.IO.Path.Combine(deviceLocalPath, sFileNameLayout);
            if (!(System.IO.File.Exists(layoutOutPath)))
            {
                using (Stream inputStreamLayout = await FileSystem.OpenAppPackageFileAsync(sFileNameLayout))
                {
                    using (FileStream outputStreamLayout = System.IO.File.Create(layoutOutPath))
                    {
                        inputStreamLayout.CopyTo(outputStreamLayout);
                    }
                }
            }
        }

        public bool MasterDatabaseExists(int nType, string sLoginName)
        {
            try
            {
                string sDirPath = getLocalDirPath();
                if (m_rxGlobals != null)
                {
                    string sFileName = getFileName(nType, sLoginName);
                    if (sFileName.Length == 0)
                    {
                        return false;
                    }
                    string path2 = System.IO.Path.Combine(sDirPath, sFileName);
                    if (System.IO.File.Exists(path2))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
                return false;
            }
        }

        // Returns just the sqlite filename based on Layout, Master or Program.
        //
        private string getFileName(int nType, string sLoginName)
        {
            string sExt = ".sqlite";  // For map data we assume Master, with Login name as the Flavor we receive from server.
            string Result = "";
            try
            {
                if ((sLoginName == null) && (nType != (int)WSForms.GlobalMessages.DATABASE_TYPE.LAYOUT))
                {
                    sLoginName = "Temp";
                }
                if ((sLoginName != null) && (sLoginName.Length == 0) && (nType != (int)WSForms.GlobalMessages.DATABASE_TYPE.LAYOUT))
                {
                    sLoginName = "Temp";
                }
                

                if (nType == (int)WSForms.GlobalMessages.DATABASE_TYPE.LAYOUT)
                {
                    Result = m_rxGlobals.SKB.layout;
                }

                if (nType == (int)WSForms.GlobalMessages.DATABASE_TYPE.MASTER)
                {
                    Result = m_rxGlobals.SKB.master;
                }

                if (nType == (int)WSForms.GlobalMessages.DATABASE_TYPE.PROGRAM)
                {
                    Result = m_rxGlobals.SKB.program;
                }

                if (nType == (int)WSForms.GlobalMessages.DATABASE_TYPE.LAYOUT)
                {
                    Result = m_rxGlobals.SKB.layout;
                    Result += sLoginName;
                    Result += sExt;
                    return Result;
                }

                if (Result.Length == 0)
                {
                    Result = m_rxGlobals.SKB.master;
                    Result += sLoginName;
                    Result += sExt;
                    return Result;
                }

                if (nType == (int)WSForms.GlobalMessages.DATABASE_TYPE.PROGRAM)
                {
                    Result += sExt;
                    return Result;
                }

                Result += sLoginName;
                Result += sExt;
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
            }

            return Result;
        }

        private string getLocalDirPath()
        {
            string path = GetPath();
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
                Logger.LogInfo("SQLite_iOS", "getLocalDirPath: Directory path: {0} did not exist.  Creating.", path);
            }
            return path;
        }

        /// <summary>
        /// Read input stream and write to output stream until the bytes are no longer available.
        /// </summary>
        /// <param name="readStream"></param>
        /// <param name="writeStream"></param>
        private void ReadWriteStream(System.IO.Stream readStream, System.IO.Stream writeStream)
        {
            int Length = 256;  // Buffer Length
            Byte[] buffer = new Byte[Length];
            int bytesRead = readStream.Read(buffer, 0, Length);
            // write the required bytes
            Logger.LogInfo("SQLite_Android", "ReadWriteStream File: Bytes: {0} O P E N E D", bytesRead);

            try
            {
                while (bytesRead > 0)
                {
                    writeStream.Write(buffer, 0, bytesRead);
                    bytesRead = readStream.Read(buffer, 0, Length);
                }

                readStream.Close();
                writeStream.Close();
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name, 
                MethodInfo.GetCurrentMethod().Name);
            }

            Logger.LogInfo("SQLite_Android", "ReadWriteStream Files: Closed");
        }

        public void ProcessFullDatabaseSqliteFile(string sDirPath, string sDatabaseFilename, string sOutPath)
        {
            // Copy file that we just unzipped to output that it is the Master database.
            try
            {
                using (SQLite.SQLiteConnection iSqliteConn = new SQLite.SQLiteConnection(sOutPath))
                {
                    if (iSqliteConn != null)
                    {
                        BelraTro.Generics.UpdateDataCommon.mg_hpGlobalProgress.sMessage = "Saving All Tables";
                        iSqliteConn.Close();

                        // Save all the tables as master database.
                        SaveAsMasterDatabase(sDirPath, sDatabaseFilename, sOutPath);
                        Logger.LogInfo("HighSpeedSqlite", "ProcessFullDatabaseSqliteFile Master database was saved.");

                        iSqliteConn.Close();

                        string sUITempUserGUID = Radius360XGlobal.GUID;
                        if (sUITempUserGUID == null)
                        {
                            sUITempUserGUID = "";
                        }
                        // if user table was downloaded into the database then User GUID should already be set.
                        if (sUITempUserGUID != null)
                        {
                            if (sUITempUserGUID.Length == 0)
                            {
                                // In this case we never logged in, first time or we clicked logged out.
                                BelraTro.Models.User uitem = GetUserByName(Radius360XGlobal.GetLoginUserName());
                                if (uitem != null)
                                {
                                    Models.DBR360Stats UitanStats = new Models.DBR360Stats();
                                    sUITempUserGUID = uitem.ID; 
                                    Radius360XGlobal.GUID = sUITempUserGUID;
                                    UitanStats.Set1UserNow(Radius360XGlobal.GetLoginUserName(), sUITempUserGUID, "");
                                    Logger.LogInfo("HighSpeedSqlite", "ProcessFullDatabaseSqliteFile sUITempUserGUID had length 0 setting to: {0}", sUITempUserGUID);
                                }
                                else
                                {
                                    Logger.LogInfo("HighSpeedSqlite", "ProcessFullDatabaseSqliteFile uitem was null");
                                }
                            }
                            else
                            {
                                // If we have already logged in, then we should show the matching Guid since we optimized it.
                                Models.User uitem = GetUserByName(Radius360XGlobal.GetLoginUserName());
                                if (uitem != null)
                                {
                                    // But we could have just logged in as a new user, check first.
                                    if (!sUITempUserGUID.Equals(uitem.ID))
                                    {
                                        Models.DBR360Stats UitanStats = new Models.DBR360Stats();
                                        sUITempUserGUID = uitem.ID;
                                        Radius360XGlobal.GUID = sUITempUserGUID; // Change User and send.
                                        UitanStats.Set1UserNow(Radius360XGlobal.GetLoginUserName(), sUITempUserGUID, "");
                                        Logger.LogInfo("HighSpeedSqlite", "ProcessFullDatabaseSqliteFile sUITempUserGUID did not match setting to: {0}", sUITempUserGUID);
                                    }
                                    else
                                    {
                                        Logger.LogInfo("HighSpeedSqlite", "ProcessFullDatabaseSqliteFile sUITempUserGUID did match uitem.id", sUITempUserGUID);
                                    }
                                }
                                else
                                {
                                    Logger.LogInfo("HighSpeedSqlite", "ProcessFullDatabaseSqliteFile uitem was null, sUITempUserGUID was {0}", sUITempUserGUID);
                                }
                            }
                        }
                    }
                }
            }
            catch (SQLite.SQLiteException sqliteExc)
            {
                BaseViewModel.AppErrorLogs(sqliteExc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
                MethodInfo.GetCurrentMethod().Name);
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        ///  Copies the input file to the master database.
        /// </summary>
        /// <param name="sOutPath"></param>
        public void SaveAsMasterDatabase(string sDirPath, string sDatabaseFilename, string sOutPath)
        {
            // Delete Master database, replace with current version.
            if (!System.IO.Directory.Exists(sDirPath))
            {
                Logger.LogError("HighSpeedSqlite", "SaveAsMasterDatabase: Directory {0} did not exist.", sDirPath);
            }

            string path = System.IO.Path.Combine(sDirPath, sDatabaseFilename);
            Logger.LogInfo("HighSpeedSqlite", "SaveAsMasterDatabase: check path: {0}", path);

            try
            {
                Logger.LogInfo("HighSpeedSqlite", "Closing master databases");
                MainLib.CloseMasterDatatables();

                if (System.IO.File.Exists(path))
                {
                    Logger.LogInfo("HighSpeedSqlite", "SaveAsMasterDatabase File: {0} Exists, D E L E T I N G", path);
                    System.IO.File.Delete(path);
                }

                Logger.LogInfo("HighSpeedSqlite", "SaveAsMasterDatabase File: {0} copying to {1} (overwrite)", sOutPath, path);
                System.IO.File.Copy(sOutPath, path, true);

                // Fetch user from master database.
                BelraTro.Models.User auser = GetUserByName(Radius360XGlobal.GetLoginUserName());
                if (auser != null)
                 {
                    auser.AuxPassword = Radius360XGlobal.GetLoginUserAuxPassword(); // aux password in case of offline.
                    auser.Password = Radius360XGlobal.GetLoginUserPassword();
                    MainLib.UsersDB.SaveItem(auser);
                    SetLoginAppAndUserName(auser);

                }
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
            }
        }

        public Models.User GetUserByName(string sUserName)
        {
            Models.User Result = new Models.User();
            List<Models.User> userTem = null; 

            try
            {
                Result.UserName = "";
                Result.FirstName = "";
                Result.LastName = "";
                Result.ID = "";
                Result.Password = "";
                Result.PhoneNumber = "";
                Result.RoleName = "";

                if (userTem == null)
                {
                    userTem = (List<Models.User>)MainLib.UsersDB.GetItems();
                }

                if (userTem.Count == 0)
                {
                    userTem = (List<Models.User>)MainLib.UsersDB.GetItems();
                }

                if (userTem != null)
                {
                    int nCount = userTem.Count;
                    int x = 0;

                    for (x = 0; x < nCount; x++)
                    {
                        if (userTem[x].UserName.CompareTo(sUserName) == 0)
                        {
                            return userTem[x];
                        }
                    }
                }
            }
            catch (Exception Exc)
            {
                BaseViewModel.AppErrorLogs(Exc, MethodInfo.GetCurrentMethod().DeclaringType.Name,
            MethodInfo.GetCurrentMethod().Name);
            }

            return Result;
        }

        /// <summary>
        ///  Determines once the login validates whether the Sales or Reporting app is available to the user.
        /// </summary>
        /// <param name="aUser"></param>
        private void SetLoginAppAndUserName(Models.User aUser)
        {
            if (aUser != null)
            {
                // Fetch user role from master database.
                List<Models.UserRole> userRoleTem = (List<Models.UserRole>)  MainLib.User_RolesDB.GetItems();
                ViewModels.LoginViewModel.g_IsSFA = false;
                ViewModels.LoginViewModel.g_IsRM = false;
                foreach (Models.UserRole rItem in userRoleTem)
                {
                    if (aUser.TMID == rItem.TMID && aUser.UMClientID == rItem.ClientId ) 
                    {
                        if (rItem.Application.Equals("SFA"))
                        {
                            ViewModels.LoginViewModel.g_IsSFA = true;
                        }

                        if (rItem.Application.Equals("RM"))
                        {
                            ViewModels.LoginViewModel.g_IsRM = true;
                        }
                    }
                }
            }
        }

        #region Encryption
        System.Text.UTF8Encoding _enc;
        byte[] _key;
        byte[] _pwd;
        byte[] _ivBytes;
        byte[] _iv;
        #endregion Encryption
    }
}
