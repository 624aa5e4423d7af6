// Replacement for the Firebase.Storage package (not served here): a working file store in a local
// folder. Each bucket is a folder (under the FIREBASE_STORAGE_FOLDER environment variable, else
// under the user's local application data); each object is a file in it, and its download URL is
// the file's URI.
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    /// <summary>How the store is reached.</summary>
    public class FirebaseStorageOptions
    {
        public Func<Task<string>> AuthTokenAsyncFactory { get; set; }
        public bool ThrowOnCancel { get; set; }
        public TimeSpan HttpClientTimeout { get; set; } = TimeSpan.FromSeconds(100);
    }

    /// <summary>A failed storage request.</summary>
    public class FirebaseStorageException : Exception
    {
        public FirebaseStorageException(string url, string responseData, Exception innerException)
            : base("Storage request failed: " + url + ". " + responseData, innerException)
        {
            RequestUrl = url;
            ResponseData = responseData;
        }

        public string RequestUrl { get; }
        public string ResponseData { get; }
    }

    /// <summary>How far an upload has come.</summary>
    public class FirebaseStorageProgress
    {
        public FirebaseStorageProgress(long position, long length)
        {
            Position = position;
            Length = length;
            Percentage = length > 0 ? (int)(position * 100 / length) : 100;
        }

        public long Position { get; }
        public long Length { get; }
        public int Percentage { get; }
    }

    /// <summary>The store of one bucket.</summary>
    public class FirebaseStorage
    {
        public FirebaseStorage(string storageBucket, FirebaseStorageOptions options = null)
        {
            StorageBucket = storageBucket ?? throw new ArgumentNullException(nameof(storageBucket));
            Options = options ?? new FirebaseStorageOptions();
            string root = Environment.GetEnvironmentVariable("FIREBASE_STORAGE_FOLDER");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FirebaseStorageLocal");
            RootFolder = Path.Combine(root, MakeSafe(storageBucket));
        }

        public string StorageBucket { get; }
        public FirebaseStorageOptions Options { get; }

        /// <summary>The folder that holds this bucket's files.</summary>
        public string RootFolder { get; }

        public FirebaseStorageReference Child(string childRoot) => new FirebaseStorageReference(this, childRoot);

        internal static string MakeSafe(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            return name == "." || name == ".." ? "_" : name;
        }
    }

    /// <summary>One object path in the store, built with Child.</summary>
    public class FirebaseStorageReference
    {
        private readonly FirebaseStorage _storage;
        private readonly string _path;

        internal FirebaseStorageReference(FirebaseStorage storage, string path)
        {
            _storage = storage;
            _path = path.Trim('/');
        }

        public FirebaseStorageReference Child(string name) => new FirebaseStorageReference(_storage, _path + "/" + name.Trim('/'));

        internal string FilePath
        {
            get
            {
                string path = _storage.RootFolder;
                foreach (string part in _path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    path = Path.Combine(path, FirebaseStorage.MakeSafe(part));
                return path;
            }
        }

        /// <summary>Stores the stream's content under this path.</summary>
        public FirebaseStorageTask PutAsync(Stream stream) => PutAsync(stream, CancellationToken.None, null);

        public FirebaseStorageTask PutAsync(Stream stream, CancellationToken cancellationToken, string mimeType = null)
        {
            return new FirebaseStorageTask(this, stream, cancellationToken);
        }

        /// <summary>The URI of the stored file; fails when nothing is stored here.</summary>
        public Task<string> GetDownloadUrlAsync()
        {
            string path = FilePath;
            if (!File.Exists(path))
                return Task.FromException<string>(new FirebaseStorageException(_path, "Object not found.", null));
            return Task.FromResult(new Uri(path).AbsoluteUri);
        }

        /// <summary>Removes the stored file; fails when nothing is stored here.</summary>
        public Task DeleteAsync()
        {
            string path = FilePath;
            if (!File.Exists(path))
                return Task.FromException(new FirebaseStorageException(_path, "Object not found.", null));
            File.Delete(path);
            return Task.CompletedTask;
        }
    }

    /// <summary>An upload under way; awaiting it gives the download URL.</summary>
    public class FirebaseStorageTask
    {
        internal FirebaseStorageTask(FirebaseStorageReference reference, Stream stream, CancellationToken cancellationToken)
        {
            Progress = new Progress<FirebaseStorageProgress>();
            UploadTask = Task.Run(async () =>
            {
                string path = reference.FilePath;
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                long length = stream.CanSeek ? stream.Length - stream.Position : -1;
                long position = 0;
                byte[] buffer = new byte[81920];
                string temp = path + ".upload";
                using (var file = File.Create(temp))
                {
                    int read;
                    while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                    {
                        await file.WriteAsync(buffer, 0, read, cancellationToken);
                        position += read;
                        ((IProgress<FirebaseStorageProgress>)Progress).Report(new FirebaseStorageProgress(position, length < 0 ? position : length));
                    }
                }
                if (File.Exists(path)) File.Delete(path);
                File.Move(temp, path);
                return new Uri(path).AbsoluteUri;
            }, cancellationToken);
        }

        public Progress<FirebaseStorageProgress> Progress { get; }

        public Task<string> UploadTask { get; }

        public TaskAwaiter<string> GetAwaiter() => UploadTask.GetAwaiter();
    }
}
