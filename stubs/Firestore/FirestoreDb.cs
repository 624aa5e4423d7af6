// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: FirestoreDb, the entry point to one project's
// database, with its batches and transactions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Cloud.Firestore.V1;
using Grpc.Core;

namespace Google.Cloud.Firestore
{
    /// <summary>A project's database, kept on this machine.</summary>
    public sealed class FirestoreDb
    {
        internal const string DefaultDatabaseId = "(default)";

        private FirestoreDb(string projectId, string databaseId, FirestoreClient client)
        {
            ProjectId = projectId;
            DatabaseId = databaseId;
            Client = client ?? new FirestoreClientBuilder().Build();
            RootPath = "projects/" + projectId + "/databases/" + databaseId;
            DocumentsPath = RootPath + "/documents";
            Store = LocalDocumentStore.For(this);
        }

        /// <summary>Opens the project's database; without a project ID, the one in GOOGLE_CLOUD_PROJECT.</summary>
        public static FirestoreDb Create(string projectId = null, FirestoreClient client = null)
        {
            projectId = projectId ?? Environment.GetEnvironmentVariable("GOOGLE_CLOUD_PROJECT");
            if (string.IsNullOrEmpty(projectId))
                throw new InvalidOperationException("No project ID was given and none could be found in GOOGLE_CLOUD_PROJECT");
            return new FirestoreDb(projectId, DefaultDatabaseId, client);
        }

        public string ProjectId { get; }

        public string DatabaseId { get; }

        public string RootPath { get; }

        public string DocumentsPath { get; }

        public FirestoreClient Client { get; }

        internal LocalDocumentStore Store { get; }

        /// <summary>The collection at a path such as "a" or "a/b/c".</summary>
        public CollectionReference Collection(string path)
        {
            string[] segments = SplitPath(path);
            if (segments.Length % 2 != 1) throw new ArgumentException("A collection path must have an odd number of segments: " + path, nameof(path));
            DocumentReference parent = segments.Length == 1 ? null : Document(string.Join("/", segments.Take(segments.Length - 1)));
            return new CollectionReference(this, parent, segments[segments.Length - 1]);
        }

        /// <summary>The document at a path such as "a/b".</summary>
        public DocumentReference Document(string path)
        {
            string[] segments = SplitPath(path);
            if (segments.Length % 2 != 0) throw new ArgumentException("A document path must have an even number of segments: " + path, nameof(path));
            return Collection(string.Join("/", segments.Take(segments.Length - 1))).Document(segments[segments.Length - 1]);
        }

        private static string[] SplitPath(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("A path cannot be empty", nameof(path));
            string[] segments = path.Trim('/').Split('/');
            if (segments.Any(string.IsNullOrEmpty)) throw new ArgumentException("A path cannot have empty segments: " + path, nameof(path));
            return segments;
        }

        /// <summary>A batch of writes committed together.</summary>
        public WriteBatch StartBatch() => new WriteBatch(this);

        /// <summary>
        /// Runs the callback in a transaction: its reads are checked at commit, and if any document read
        /// has changed meanwhile the callback runs again (up to five times in all).
        /// </summary>
        public Task RunTransactionAsync(Func<Transaction, Task> callback, TransactionOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            return RunTransactionAsync<bool>(async transaction => { await callback(transaction).ConfigureAwait(false); return true; }, options, cancellationToken);
        }

        /// <summary>Runs the callback in a transaction and returns what it returns.</summary>
        public async Task<T> RunTransactionAsync<T>(Func<Transaction, Task<T>> callback, TransactionOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            int attempts = (options ?? TransactionOptions.Default).MaxAttempts;
            for (int attempt = 1; ; attempt++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                var transaction = new Transaction(this, cancellationToken);
                T result = await callback(transaction).ConfigureAwait(false);
                try
                {
                    Store.Commit(transaction.Writes, transaction.ReadVersions);
                    return result;
                }
                catch (RpcException e) when (e.StatusCode == StatusCode.Aborted && attempt < attempts)
                {
                }
            }
        }
    }

    /// <summary>How often a transaction is tried.</summary>
    public sealed class TransactionOptions
    {
        private TransactionOptions(int maxAttempts) { MaxAttempts = maxAttempts; }

        public static TransactionOptions Default { get; } = new TransactionOptions(5);

        public static TransactionOptions ForMaxAttempts(int maxAttempts)
        {
            if (maxAttempts < 1) throw new ArgumentOutOfRangeException(nameof(maxAttempts));
            return new TransactionOptions(maxAttempts);
        }

        public int MaxAttempts { get; }
    }

    /// <summary>Writes gathered and committed together, all or none.</summary>
    public sealed class WriteBatch
    {
        private readonly FirestoreDb _db;
        private readonly List<PendingWrite> _writes = new List<PendingWrite>();
        private bool _committed;

        internal WriteBatch(FirestoreDb db) { _db = db; }

        internal bool IsEmpty => _writes.Count == 0;

        internal List<PendingWrite> Writes => _writes;

        /// <summary>Writes the document, replacing it, or merging into it as the options say.</summary>
        public WriteBatch Set(DocumentReference documentReference, object documentData, SetOptions options = null)
        {
            Add(new PendingWrite { Kind = PendingWrite.WriteKind.Set, Document = Check(documentReference), Data = ValueConverter.SerializeMap(documentData), Options = options ?? SetOptions.Overwrite });
            return this;
        }

        /// <summary>Changes the fields named by dot-separated paths; the commit fails if the document is missing.</summary>
        public WriteBatch Update(DocumentReference documentReference, IDictionary<string, object> updates, Precondition precondition = null)
        {
            return Update(documentReference, updates.ToDictionary(kv => FieldPath.FromDotSeparatedString(kv.Key), kv => kv.Value), precondition);
        }

        /// <summary>Changes the fields at the given paths; the commit fails if the document is missing.</summary>
        public WriteBatch Update(DocumentReference documentReference, IDictionary<FieldPath, object> updates, Precondition precondition = null)
        {
            if (updates == null || updates.Count == 0) throw new ArgumentException("An update needs at least one field", nameof(updates));
            Add(new PendingWrite
            {
                Kind = PendingWrite.WriteKind.Update,
                Document = Check(documentReference),
                Updates = updates.Select(kv => new KeyValuePair<FieldPath, object>(kv.Key, ValueConverter.Serialize(kv.Value, true))).ToList(),
                Precondition = precondition
            });
            return this;
        }

        /// <summary>Changes one field; the commit fails if the document is missing.</summary>
        public WriteBatch Update(DocumentReference documentReference, string field, object value, Precondition precondition = null)
        {
            return Update(documentReference, new Dictionary<string, object> { { field, value } }, precondition);
        }

        /// <summary>Deletes the document (deleting a missing one is no error).</summary>
        public WriteBatch Delete(DocumentReference documentReference, Precondition precondition = null)
        {
            Add(new PendingWrite { Kind = PendingWrite.WriteKind.Delete, Document = Check(documentReference), Precondition = precondition });
            return this;
        }

        /// <summary>Applies all the writes at one moment.</summary>
        public Task<IList<WriteResult>> CommitAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            if (_committed) throw new InvalidOperationException("This batch has already been committed");
            _committed = true;
            cancellationToken.ThrowIfCancellationRequested();
            try
            {
                return Task.FromResult(_db.Store.Commit(_writes));
            }
            catch (Exception e)
            {
                return Task.FromException<IList<WriteResult>>(e);
            }
        }

        private void Add(PendingWrite write)
        {
            if (_committed) throw new InvalidOperationException("This batch has already been committed");
            _writes.Add(write);
        }

        private DocumentReference Check(DocumentReference documentReference)
        {
            if (documentReference == null) throw new ArgumentNullException(nameof(documentReference));
            if (documentReference.Database.Store != _db.Store) throw new ArgumentException("The document belongs to another database", nameof(documentReference));
            return documentReference;
        }
    }

    /// <summary>The reads and writes of one attempt of a transaction.</summary>
    public sealed class Transaction
    {
        private readonly WriteBatch _batch;

        internal Transaction(FirestoreDb db, CancellationToken cancellationToken)
        {
            Database = db;
            CancellationToken = cancellationToken;
            _batch = new WriteBatch(db);
        }

        public FirestoreDb Database { get; }

        public CancellationToken CancellationToken { get; }

        internal List<PendingWrite> Writes => _batch.Writes;

        internal Dictionary<string, Timestamp?> ReadVersions { get; } = new Dictionary<string, Timestamp?>(StringComparer.Ordinal);

        /// <summary>Reads a document; the commit fails if it changes before then.</summary>
        public Task<DocumentSnapshot> GetSnapshotAsync(DocumentReference documentReference, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckNoWrites();
            DocumentSnapshot snapshot = Database.Store.Read(() =>
                DocumentSnapshot.From(documentReference, Database.Store.GetUnlocked(documentReference.RelativePath), Database.Store.Now));
            lock (ReadVersions) ReadVersions[documentReference.RelativePath] = snapshot.UpdateTime;
            return Task.FromResult(snapshot);
        }

        /// <summary>Runs a query; the commit fails if a document it returned changes before then.</summary>
        public async Task<QuerySnapshot> GetSnapshotAsync(Query query, CancellationToken cancellationToken = default(CancellationToken))
        {
            CheckNoWrites();
            QuerySnapshot snapshot = await query.GetSnapshotAsync(cancellationToken).ConfigureAwait(false);
            lock (ReadVersions)
                foreach (DocumentSnapshot document in snapshot.Documents) ReadVersions[document.Reference.RelativePath] = document.UpdateTime;
            return snapshot;
        }

        public void Set(DocumentReference documentReference, object documentData, SetOptions options = null) => _batch.Set(documentReference, documentData, options);

        public void Update(DocumentReference documentReference, IDictionary<string, object> updates, Precondition precondition = null) => _batch.Update(documentReference, updates, precondition);

        public void Update(DocumentReference documentReference, IDictionary<FieldPath, object> updates, Precondition precondition = null) => _batch.Update(documentReference, updates, precondition);

        public void Update(DocumentReference documentReference, string field, object value, Precondition precondition = null) => _batch.Update(documentReference, field, value, precondition);

        public void Delete(DocumentReference documentReference, Precondition precondition = null) => _batch.Delete(documentReference, precondition);

        private void CheckNoWrites()
        {
            if (!_batch.IsEmpty) throw new InvalidOperationException("All reads of a transaction must come before its writes");
        }
    }
}
