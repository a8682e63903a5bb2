// Stand-in for Windows.Storage.ApplicationData (the app's local data folder on a Windows device): the folder
// named by the environment variable BELRATRO_DATA_DIR, default "BelraTro" under the local application data
// folder, created if missing.
namespace Windows.Storage
{
    public class ApplicationData
    {
        public static ApplicationData Current { get; } = new ApplicationData();

        public StorageFolder LocalFolder
        {
            get
            {
                string sPath = Environment.GetEnvironmentVariable("BELRATRO_DATA_DIR");
                if (string.IsNullOrEmpty(sPath))
                {
                    sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelraTro");
                }
                return new StorageFolder(Directory.CreateDirectory(sPath).FullName);
            }
        }
    }

    public class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
