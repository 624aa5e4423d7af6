// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: references to collections and documents, with the
// reads, writes and listeners that start from them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Cloud.Firestore
{
    /// <summary>A collection: the documents under one parent with one collection ID.</summary>
    public sealed class CollectionReference : Query, IEquatable<CollectionReference>
    {
        private const string AutoIdAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        internal CollectionReference(FirestoreDb db, DocumentReference parent, string id)
            : base(db, parent == null ? id : parent.RelativePath + "/" + id)
        {
            Parent = parent;
            Id = id;
        }

        /// <summary>The collection ID.</summary>
        public string Id { get; }

        /// <summary>The document this collection stands under, or null at the root.</summary>
        public DocumentReference Parent { get; }

        /// <summary>The full resource name of the collection.</summary>
        public string Path => Database.DocumentsPath + "/" + RelativePath;

        internal string RelativePath => CollectionPath;

        /// <summary>A new document with a random ID.</summary>
        public DocumentReference Document() => Document(NewId());

        /// <summary>The document at the path below this collection.</summary>
        public DocumentReference Document(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("A document path cannot be empty", nameof(path));
            string[] segments = path.Trim('/').Split('/');
            if (segments.Length % 2 != 1 || segments.Any(string.IsNullOrEmpty))
                throw new ArgumentException("A document path below a collection must have an odd number of segments: " + path, nameof(path));
            DocumentReference document = new DocumentReference(Database, this, segments[0]);
            for (int i = 1; i < segments.Length; i += 2)
                document = document.Collection(segments[i]).Document(segments[i + 1]);
            return document;
        }

        private static string NewId()
        {
            var bytes = new byte[20];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(bytes);
            return new string(bytes.Select(b => AutoIdAlphabet[b % AutoIdAlphabet.Length]).ToArray());
        }

        public bool Equals(CollectionReference other) => other != null && other.Database.Store == Database.Store && other.RelativePath == RelativePath;

        public override bool Equals(object obj) => Equals(obj as CollectionReference);

        public override int GetHashCode() => RelativePath.GetHashCode();

        public override string ToString() => Path;
    }

    /// <summary>A document, by its path; it need not exist.</summary>
    public sealed class DocumentReference : IEquatable<DocumentReference>
    {
        internal DocumentReference(FirestoreDb db, CollectionReference parent, string id)
        {
            if (string.IsNullOrEmpty(id) || id.Contains("/")) throw new ArgumentException("A document ID cannot be empty or contain '/'", nameof(id));
            Database = db;
            Parent = parent;
            Id = id;
            RelativePath = parent.RelativePath + "/" + id;
        }

        /// <summary>The document ID.</summary>
        public string Id { get; }

        /// <summary>The collection the document stands in.</summary>
        public CollectionReference Parent { get; }

        public FirestoreDb Database { get; }

        /// <summary>The full resource name of the document.</summary>
        public string Path => Database.DocumentsPath + "/" + RelativePath;

        internal string RelativePath { get; }

        /// <summary>A subcollection of this document.</summary>
        public CollectionReference Collection(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new ArgumentException("A collection path cannot be empty", nameof(path));
            string[] segments = path.Trim('/').Split('/');
            if (segments.Length % 2 != 1 || segments.Any(string.IsNullOrEmpty))
                throw new ArgumentException("A collection path below a document must have an odd number of segments: " + path, nameof(path));
            CollectionReference collection = new CollectionReference(Database, this, segments[0]);
            for (int i = 1; i < segments.Length; i += 2)
                collection = collection.Document(segments[i]).Collection(segments[i + 1]);
            return collection;
        }

        /// <summary>Reads the document as it is now.</summary>
        public Task<DocumentSnapshot> GetSnapshotAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            LocalDocumentStore store = Database.Store;
            return Task.FromResult(store.Read(() => DocumentSnapshot.From(this, store.GetUnlocked(RelativePath), store.Now)));
        }

        /// <summary>Writes the document, replacing it, or merging into it as the options say.</summary>
        public Task<WriteResult> SetAsync(object documentData, SetOptions options = null, CancellationToken cancellationToken = default(CancellationToken))
            => CommitOne(Database.StartBatch().Set(this, documentData, options), cancellationToken);

        /// <summary>Changes the fields named by dot-separated paths; fails if the document is missing.</summary>
        public Task<WriteResult> UpdateAsync(IDictionary<string, object> updates, Precondition precondition = null, CancellationToken cancellationToken = default(CancellationToken))
            => CommitOne(Database.StartBatch().Update(this, updates, precondition), cancellationToken);

        /// <summary>Changes the fields at the given paths; fails if the document is missing.</summary>
        public Task<WriteResult> UpdateAsync(IDictionary<FieldPath, object> updates, Precondition precondition = null, CancellationToken cancellationToken = default(CancellationToken))
            => CommitOne(Database.StartBatch().Update(this, updates, precondition), cancellationToken);

        /// <summary>Changes one field; fails if the document is missing.</summary>
        public Task<WriteResult> UpdateAsync(string field, object value, Precondition precondition = null, CancellationToken cancellationToken = default(CancellationToken))
            => CommitOne(Database.StartBatch().Update(this, field, value, precondition), cancellationToken);

        /// <summary>Deletes the document; deleting a missing one is no error.</summary>
        public Task<WriteResult> DeleteAsync(Precondition precondition = null, CancellationToken cancellationToken = default(CancellationToken))
            => CommitOne(Database.StartBatch().Delete(this, precondition), cancellationToken);

        private static async Task<WriteResult> CommitOne(WriteBatch batch, CancellationToken cancellationToken)
        {
            IList<WriteResult> results = await batch.CommitAsync(cancellationToken).ConfigureAwait(false);
            return results[0];
        }

        /// <summary>Calls back with the document now and after every change to it, until stopped.</summary>
        public FirestoreChangeListener Listen(Action<DocumentSnapshot> callback, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            return Listen((snapshot, token) => { callback(snapshot); return Task.CompletedTask; }, cancellationToken);
        }

        /// <summary>Calls back with the document now and after every change to it, until stopped.</summary>
        public FirestoreChangeListener Listen(Func<DocumentSnapshot, CancellationToken, Task> callback, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            return FirestoreChangeListener.StartDocument(this, callback, cancellationToken);
        }

        public bool Equals(DocumentReference other) => other != null && other.Database.Store == Database.Store && other.RelativePath == RelativePath;

        public override bool Equals(object obj) => Equals(obj as DocumentReference);

        public override int GetHashCode() => RelativePath.GetHashCode();

        public override string ToString() => Path;
    }
}
