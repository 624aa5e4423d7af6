// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: what reads return (document and query snapshots, and
// the changes a listener is told of), with the conversions to the program's values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Google.Cloud.Firestore
{
    /// <summary>A document as it was at one moment; Exists is false when there was none.</summary>
    public sealed class DocumentSnapshot : IEquatable<DocumentSnapshot>
    {
        private readonly Dictionary<string, object> _data;

        private DocumentSnapshot(DocumentReference reference, Dictionary<string, object> data, Timestamp readTime, Timestamp? createTime, Timestamp? updateTime)
        {
            Reference = reference;
            _data = data;
            ReadTime = readTime;
            CreateTime = createTime;
            UpdateTime = updateTime;
        }

        internal static DocumentSnapshot From(DocumentReference reference, StoredDocument stored, Timestamp readTime)
        {
            return stored == null
                ? new DocumentSnapshot(reference, null, readTime, null, null)
                : new DocumentSnapshot(reference, ValueConverter.DeepCopyMap(stored.Data), readTime, stored.CreateTime, stored.UpdateTime);
        }

        public DocumentReference Reference { get; }

        public string Id => Reference.Id;

        public FirestoreDb Database => Reference.Database;

        public bool Exists => _data != null;

        public Timestamp ReadTime { get; }

        public Timestamp? CreateTime { get; }

        public Timestamp? UpdateTime { get; }

        /// <summary>Whether the document has a field at the dot-separated path.</summary>
        public bool ContainsField(string path) => ContainsField(FieldPath.FromDotSeparatedString(path));

        /// <summary>Whether the document has a field at the path.</summary>
        public bool ContainsField(FieldPath path) => Exists && ValueConverter.TryGetPath(_data, path, out _);

        /// <summary>The field at the dot-separated path, converted to T; throws if the field is missing.</summary>
        public T GetValue<T>(string path) => GetValue<T>(FieldPath.FromDotSeparatedString(path));

        /// <summary>The field at the path, converted to T; throws if the field is missing.</summary>
        public T GetValue<T>(FieldPath path)
        {
            if (!Exists) throw new InvalidOperationException("Document " + Reference.RelativePath + " does not exist");
            if (!ValueConverter.TryGetPath(_data, path, out object value))
                throw new InvalidOperationException("Field " + path + " not found in document");
            return ValueConverter.Deserialize<T>(value);
        }

        /// <summary>The field at the dot-separated path, if there is one.</summary>
        public bool TryGetValue<T>(string path, out T value) => TryGetValue(FieldPath.FromDotSeparatedString(path), out value);

        /// <summary>The field at the path, if there is one.</summary>
        public bool TryGetValue<T>(FieldPath path, out T value)
        {
            if (Exists && ValueConverter.TryGetPath(_data, path, out object raw))
            {
                value = ValueConverter.Deserialize<T>(raw);
                return true;
            }
            value = default(T);
            return false;
        }

        /// <summary>The whole document converted to T (a dictionary or a [FirestoreData] class); default when missing.</summary>
        public T ConvertTo<T>()
        {
            if (!Exists) return default(T);
            return ValueConverter.Deserialize<T>(_data);
        }

        /// <summary>The fields as a dictionary (nested maps as dictionaries, arrays as lists); null when missing.</summary>
        public Dictionary<string, object> ToDictionary() => Exists ? ValueConverter.DeepCopyMap(_data) : null;

        internal Dictionary<string, object> RawData => _data;

        public bool Equals(DocumentSnapshot other) =>
            other != null && Reference.Equals(other.Reference) && Nullable.Equals(UpdateTime, other.UpdateTime) && Exists == other.Exists;

        public override bool Equals(object obj) => Equals(obj as DocumentSnapshot);

        public override int GetHashCode() => Reference.GetHashCode();
    }

    /// <summary>What a query returned at one moment, and for listeners, what changed.</summary>
    public sealed class QuerySnapshot : IReadOnlyList<DocumentSnapshot>
    {
        internal QuerySnapshot(Query query, IReadOnlyList<DocumentSnapshot> documents, IReadOnlyList<DocumentChange> changes, Timestamp readTime)
        {
            Query = query;
            Documents = documents;
            Changes = changes;
            ReadTime = readTime;
        }

        public Query Query { get; }

        public IReadOnlyList<DocumentSnapshot> Documents { get; }

        public IReadOnlyList<DocumentChange> Changes { get; }

        public Timestamp ReadTime { get; }

        public int Count => Documents.Count;

        public DocumentSnapshot this[int index] => Documents[index];

        public IEnumerator<DocumentSnapshot> GetEnumerator() => Documents.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>One document added to, removed from or changed in a listened query's result.</summary>
    public sealed class DocumentChange
    {
        /// <summary>The kind of change.</summary>
        public enum Type
        {
            Added,
            Removed,
            Modified
        }

        internal DocumentChange(DocumentSnapshot document, Type changeType, int? oldIndex, int? newIndex)
        {
            Document = document;
            ChangeType = changeType;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public DocumentSnapshot Document { get; }

        public Type ChangeType { get; }

        /// <summary>Where the document stood before; null when it was added.</summary>
        public int? OldIndex { get; }

        /// <summary>Where the document stands now; null when it was removed.</summary>
        public int? NewIndex { get; }
    }
}
