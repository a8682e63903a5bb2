// Stand-in for the Firebase.Storage client library and the Firebase Storage server: objects are kept as files
// under a local folder (environment variable FIREBASE_STORAGE_DIR, default "firebase-storage" in the temp
// folder) at bucket/child/child/..., and download URLs are file: URLs of those files.
namespace Firebase.Storage
{
    public class FirebaseStorageOptions
    {
        public bool ThrowOnCancel { get; set; }
    }

    public class FirebaseStorage
    {
        private readonly string m_sBucket;

        public FirebaseStorage(string storageBucket, FirebaseStorageOptions options = null)
        {
            m_sBucket = storageBucket;
        }

        public FirebaseStorageReference Child(string childRoot)
        {
            return new FirebaseStorageReference(new List<string> { m_sBucket, childRoot });
        }
    }

    public class FirebaseStorageReference
    {
        private readonly List<string> m_aSegments;

        internal FirebaseStorageReference(List<string> aSegments)
        {
            m_aSegments = aSegments;
        }

        public FirebaseStorageReference Child(string name)
        {
            return new FirebaseStorageReference(new List<string>(m_aSegments) { name });
        }

        // The stream is read before this returns, so a caller that does not await may reuse or close it.
        // The result, as awaited, is the object's download URL.
        public Task<string> PutAsync(Stream stream)
        {
            try
            {
                string sPath = ObjectPath();
                Directory.CreateDirectory(Path.GetDirectoryName(sPath));
                using (FileStream file = File.Create(sPath))
                {
                    stream.CopyTo(file);
                }
                return Task.FromResult(new Uri(sPath).AbsoluteUri);
            }
            catch (Exception ex)
            {
                return Task.FromException<string>(ex);
            }
        }

        public Task<string> GetDownloadUrlAsync()
        {
            try
            {
                string sPath = ObjectPath();
                if (!File.Exists(sPath))
                {
                    throw new FileNotFoundException("Object does not exist: " + string.Join("/", m_aSegments), sPath);
                }
                return Task.FromResult(new Uri(sPath).AbsoluteUri);
            }
            catch (Exception ex)
            {
                return Task.FromException<string>(ex);
            }
        }

        private string ObjectPath()
        {
            string sRoot = Environment.GetEnvironmentVariable("FIREBASE_STORAGE_DIR");
            if (string.IsNullOrEmpty(sRoot))
            {
                sRoot = Path.Combine(Path.GetTempPath(), "firebase-storage");
            }
            return Path.GetFullPath(Path.Combine(sRoot, Path.Combine(m_aSegments.ToArray())));
        }
    }
}
