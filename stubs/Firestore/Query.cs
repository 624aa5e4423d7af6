// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: queries (filters, order, limits) run against the
// stored documents, and the listeners that run a query again after every commit and report what
// changed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Google.Cloud.Firestore
{
    /// <summary>A query on a collection. Each method returns a new query.</summary>
    public class Query
    {
        private enum Operator { Equal, NotEqual, LessThan, LessThanOrEqual, GreaterThan, GreaterThanOrEqual, ArrayContains, ArrayContainsAny, In, NotIn }

        private sealed class Filter
        {
            internal FieldPath Field;
            internal Operator Op;
            internal object Value;

            internal bool IsInequality => Op != Operator.Equal && Op != Operator.ArrayContains && Op != Operator.ArrayContainsAny && Op != Operator.In;
        }

        private sealed class Ordering
        {
            internal FieldPath Field;
            internal bool Descending;
        }

        private readonly List<Filter> _filters;
        private readonly List<Ordering> _orderings;

        internal Query(FirestoreDb db, string collectionPath)
        {
            Database = db;
            CollectionPath = collectionPath;
            _filters = new List<Filter>();
            _orderings = new List<Ordering>();
        }

        private Query(Query source, List<Filter> filters, List<Ordering> orderings)
        {
            Database = source.Database;
            CollectionPath = source.CollectionPath;
            _filters = filters;
            _orderings = orderings;
        }

        public FirestoreDb Database { get; }

        /// <summary>The collection's path below the database.</summary>
        internal string CollectionPath { get; }

        // ---- filters ----

        public Query WhereEqualTo(string fieldPath, object value) => Where(fieldPath, Operator.Equal, value);
        public Query WhereEqualTo(FieldPath fieldPath, object value) => Where(fieldPath, Operator.Equal, value);
        public Query WhereNotEqualTo(string fieldPath, object value) => Where(fieldPath, Operator.NotEqual, value);
        public Query WhereNotEqualTo(FieldPath fieldPath, object value) => Where(fieldPath, Operator.NotEqual, value);
        public Query WhereLessThan(string fieldPath, object value) => Where(fieldPath, Operator.LessThan, value);
        public Query WhereLessThan(FieldPath fieldPath, object value) => Where(fieldPath, Operator.LessThan, value);
        public Query WhereLessThanOrEqualTo(string fieldPath, object value) => Where(fieldPath, Operator.LessThanOrEqual, value);
        public Query WhereLessThanOrEqualTo(FieldPath fieldPath, object value) => Where(fieldPath, Operator.LessThanOrEqual, value);
        public Query WhereGreaterThan(string fieldPath, object value) => Where(fieldPath, Operator.GreaterThan, value);
        public Query WhereGreaterThan(FieldPath fieldPath, object value) => Where(fieldPath, Operator.GreaterThan, value);
        public Query WhereGreaterThanOrEqualTo(string fieldPath, object value) => Where(fieldPath, Operator.GreaterThanOrEqual, value);
        public Query WhereGreaterThanOrEqualTo(FieldPath fieldPath, object value) => Where(fieldPath, Operator.GreaterThanOrEqual, value);
        public Query WhereArrayContains(string fieldPath, object value) => Where(fieldPath, Operator.ArrayContains, value);
        public Query WhereArrayContains(FieldPath fieldPath, object value) => Where(fieldPath, Operator.ArrayContains, value);
        public Query WhereArrayContainsAny(string fieldPath, IEnumerable values) => Where(fieldPath, Operator.ArrayContainsAny, values);
        public Query WhereArrayContainsAny(FieldPath fieldPath, IEnumerable values) => Where(fieldPath, Operator.ArrayContainsAny, values);
        public Query WhereIn(string fieldPath, IEnumerable values) => Where(fieldPath, Operator.In, values);
        public Query WhereIn(FieldPath fieldPath, IEnumerable values) => Where(fieldPath, Operator.In, values);
        public Query WhereNotIn(string fieldPath, IEnumerable values) => Where(fieldPath, Operator.NotIn, values);
        public Query WhereNotIn(FieldPath fieldPath, IEnumerable values) => Where(fieldPath, Operator.NotIn, values);

        private Query Where(string fieldPath, Operator op, object value) => Where(FieldPath.FromDotSeparatedString(fieldPath), op, value);

        private Query Where(FieldPath fieldPath, Operator op, object value)
        {
            if (fieldPath == null) throw new ArgumentNullException(nameof(fieldPath));
            bool takesList = op == Operator.ArrayContainsAny || op == Operator.In || op == Operator.NotIn;
            if (takesList && (value == null || value is string || !(value is IEnumerable)))
                throw new ArgumentException("This filter needs a list of values", nameof(value));
            object stored = takesList
                ? ((IEnumerable)value).Cast<object>().Select(x => ToFilterValue(fieldPath, x)).ToList()
                : ToFilterValue(fieldPath, value);
            var filters = _filters.ToList();
            filters.Add(new Filter { Field = fieldPath, Op = op, Value = stored });
            return new Query(this, filters, _orderings);
        }

        private object ToFilterValue(FieldPath fieldPath, object value)
        {
            if (fieldPath.IsDocumentId && value is string id)
                return Database.Collection(CollectionPath).Document(id);
            return ValueConverter.Serialize(value);
        }

        // ---- order ----

        public Query OrderBy(string fieldPath) => OrderBy(FieldPath.FromDotSeparatedString(fieldPath), false);
        public Query OrderBy(FieldPath fieldPath) => OrderBy(fieldPath, false);
        public Query OrderByDescending(string fieldPath) => OrderBy(FieldPath.FromDotSeparatedString(fieldPath), true);
        public Query OrderByDescending(FieldPath fieldPath) => OrderBy(fieldPath, true);

        private Query OrderBy(FieldPath fieldPath, bool descending)
        {
            var orderings = _orderings.ToList();
            orderings.Add(new Ordering { Field = fieldPath, Descending = descending });
            return new Query(this, _filters, orderings);
        }

        // ---- running ----

        /// <summary>Runs the query on the documents as they are now.</summary>
        public Task<QuerySnapshot> GetSnapshotAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
            LocalDocumentStore store = Database.Store;
            try
            {
                // The read runs in memory under the store's lock, so the returned task is always
                // already finished and the token is checked only once, before the read; the real
                // client sends the query to the server and can be cancelled while it waits.
                QuerySnapshot snapshot = store.Read(() =>
                {
                    Timestamp readTime = store.Now;
                    List<DocumentSnapshot> documents = RunUnlocked(store, readTime);
                    return new QuerySnapshot(this, documents, documents.Select((d, i) => new DocumentChange(d, DocumentChange.Type.Added, null, i)).ToList(), readTime);
                });
                return Task.FromResult(snapshot);
            }
            catch (Exception e)
            {
                return Task.FromException<QuerySnapshot>(e);
            }
        }

        /// <summary>Calls back with the result now and after every commit that changes it, until stopped.</summary>
        public FirestoreChangeListener Listen(Action<QuerySnapshot> callback, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            return Listen((snapshot, token) => { callback(snapshot); return Task.CompletedTask; }, cancellationToken);
        }

        /// <summary>Calls back with the result now and after every commit that changes it, until stopped.</summary>
        public FirestoreChangeListener Listen(Func<QuerySnapshot, CancellationToken, Task> callback, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (callback == null) throw new ArgumentNullException(nameof(callback));
            return FirestoreChangeListener.StartQuery(this, callback, cancellationToken);
        }

        /// <summary>Whether a commit at this document path can change the result.</summary>
        internal bool Covers(string documentPath) => documentPath.Substring(0, documentPath.LastIndexOf('/')) == CollectionPath;

        /// <summary>Only under the store's lock: the documents that match, in order.</summary>
        internal List<DocumentSnapshot> RunUnlocked(LocalDocumentStore store, Timestamp readTime)
        {
            List<Ordering> orderings = _orderings.ToList();
            Filter inequality = _filters.FirstOrDefault(f => f.IsInequality);
            if (inequality != null && !orderings.Any(o => o.Field.Equals(inequality.Field)))
                orderings.Insert(0, new Ordering { Field = inequality.Field, Descending = false });
            bool lastDescending = orderings.Count > 0 && orderings[orderings.Count - 1].Descending;

            var matches = new List<KeyValuePair<string, StoredDocument>>();
            foreach (var entry in store.CollectionUnlocked(CollectionPath))
            {
                DocumentReference reference = Database.Document(entry.Key);
                if (_filters.All(f => Matches(f, reference, entry.Value.Data)) &&
                    orderings.All(o => TryGetField(o.Field, reference, entry.Value.Data, out _)))
                    matches.Add(entry);
            }

            Comparison<KeyValuePair<string, StoredDocument>> compare = (a, b) =>
            {
                DocumentReference ra = Database.Document(a.Key), rb = Database.Document(b.Key);
                foreach (Ordering ordering in orderings)
                {
                    TryGetField(ordering.Field, ra, a.Value.Data, out object va);
                    TryGetField(ordering.Field, rb, b.Value.Data, out object vb);
                    int c = ValueConverter.Compare(va, vb);
                    if (c != 0) return ordering.Descending ? -c : c;
                }
                int byName = string.CompareOrdinal(a.Key, b.Key);
                return lastDescending ? -byName : byName;
            };
            matches.Sort(compare);
            return matches.Select(e => DocumentSnapshot.From(Database.Document(e.Key), e.Value, readTime)).ToList();
        }

        private static bool TryGetField(FieldPath field, DocumentReference reference, Dictionary<string, object> data, out object value)
        {
            if (field.IsDocumentId)
            {
                value = reference;
                return true;
            }
            return ValueConverter.TryGetPath(data, field, out value);
        }

        private static bool Matches(Filter filter, DocumentReference reference, Dictionary<string, object> data)
        {
            if (!TryGetField(filter.Field, reference, data, out object value)) return false;
            switch (filter.Op)
            {
                case Operator.Equal: return ValueConverter.ValueEquals(value, filter.Value);
                case Operator.NotEqual: return value != null && !ValueConverter.ValueEquals(value, filter.Value);
                case Operator.LessThan: return ValueConverter.SameKind(value, filter.Value) && ValueConverter.Compare(value, filter.Value) < 0;
                case Operator.LessThanOrEqual: return ValueConverter.SameKind(value, filter.Value) && ValueConverter.Compare(value, filter.Value) <= 0;
                case Operator.GreaterThan: return ValueConverter.SameKind(value, filter.Value) && ValueConverter.Compare(value, filter.Value) > 0;
                case Operator.GreaterThanOrEqual: return ValueConverter.SameKind(value, filter.Value) && ValueConverter.Compare(value, filter.Value) >= 0;
                case Operator.ArrayContains: return value is List<object> list && list.Any(x => ValueConverter.ValueEquals(x, filter.Value));
                case Operator.ArrayContainsAny:
                    return value is List<object> items && items.Any(x => ((List<object>)filter.Value).Any(y => ValueConverter.ValueEquals(x, y)));
                case Operator.In: return ((List<object>)filter.Value).Any(y => ValueConverter.ValueEquals(value, y));
                case Operator.NotIn: return value != null && !((List<object>)filter.Value).Any(y => ValueConverter.ValueEquals(value, y));
            }
            return false;
        }

        /// <summary>
        /// Two queries are equal here only when they are the same object, so two queries built from
        /// the same collection with the same filters and orderings compare unequal; the real Query
        /// compares by database and query content.
        /// </summary>
        public override bool Equals(object obj) => ReferenceEquals(this, obj);

        public override int GetHashCode() => CollectionPath.GetHashCode();
    }

    /// <summary>A running listener. ListenerTask ends when it is stopped, or faults if its callback throws.</summary>
    public sealed class FirestoreChangeListener
    {
        private readonly TaskCompletionSource<bool> _completion = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly object _queueGate = new object();
        private Task _tail = Task.CompletedTask;
        private Action _unregister;

        private FirestoreChangeListener() { }

        /// <summary>Ends when the listener stops.</summary>
        public Task ListenerTask => _completion.Task;

        /// <summary>Stops the listener; no callback starts after this.</summary>
        public Task StopAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            Stop(null);
            return ListenerTask.ContinueWith(_ => { }, TaskContinuationOptions.ExecuteSynchronously);
        }

        private void Stop(Exception error)
        {
            _stop.Cancel();
            _unregister?.Invoke();
            if (error == null) _completion.TrySetResult(true);
            else _completion.TrySetException(error);
        }

        /// <summary>Runs the deliveries one after another, in commit order.</summary>
        private void Enqueue(Func<CancellationToken, Task> delivery)
        {
            lock (_queueGate)
            {
                _tail = _tail.ContinueWith(async _ =>
                {
                    if (_stop.IsCancellationRequested) return;
                    try
                    {
                        await delivery(_stop.Token).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        Stop(e);
                    }
                }, CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.Default).Unwrap();
            }
        }

        private void Register(LocalDocumentStore store, IStoreListener storeListener, CancellationToken cancellationToken)
        {
            _unregister = () => store.RemoveListener(storeListener);
            if (cancellationToken.CanBeCanceled) cancellationToken.Register(() => Stop(null));
            store.AddListener(storeListener);
        }

        internal static FirestoreChangeListener StartQuery(Query query, Func<QuerySnapshot, CancellationToken, Task> callback, CancellationToken cancellationToken)
        {
            var listener = new FirestoreChangeListener();
            listener.Register(query.Database.Store, new QueryWatch(listener, query, callback), cancellationToken);
            return listener;
        }

        internal static FirestoreChangeListener StartDocument(DocumentReference document, Func<DocumentSnapshot, CancellationToken, Task> callback, CancellationToken cancellationToken)
        {
            var listener = new FirestoreChangeListener();
            listener.Register(document.Database.Store, new DocumentWatch(listener, document, callback), cancellationToken);
            return listener;
        }

        /// <summary>Runs a query after each commit that touches its collection and reports the difference.</summary>
        private sealed class QueryWatch : IStoreListener
        {
            private readonly FirestoreChangeListener _owner;
            private readonly Query _query;
            private readonly Func<QuerySnapshot, CancellationToken, Task> _callback;
            private List<DocumentSnapshot> _last;

            internal QueryWatch(FirestoreChangeListener owner, Query query, Func<QuerySnapshot, CancellationToken, Task> callback)
            {
                _owner = owner;
                _query = query;
                _callback = callback;
            }

            public void OnCommit(LocalDocumentStore store, ICollection<string> changedPaths, Timestamp readTime)
            {
                if (_last != null && !changedPaths.Any(_query.Covers)) return;
                List<DocumentSnapshot> current;
                try
                {
                    current = _query.RunUnlocked(store, readTime);
                }
                catch (Exception e)
                {
                    _owner.Stop(e);
                    return;
                }

                var changes = new List<DocumentChange>();
                if (_last == null)
                {
                    changes.AddRange(current.Select((d, i) => new DocumentChange(d, DocumentChange.Type.Added, null, i)));
                }
                else
                {
                    var oldIndex = _last.Select((d, i) => new { d, i }).ToDictionary(x => x.d.Reference.RelativePath, x => x);
                    var newIndex = current.Select((d, i) => new { d, i }).ToDictionary(x => x.d.Reference.RelativePath, x => x);
                    foreach (var old in oldIndex.Where(x => !newIndex.ContainsKey(x.Key)))
                        changes.Add(new DocumentChange(old.Value.d, DocumentChange.Type.Removed, old.Value.i, null));
                    foreach (var now in newIndex.Where(x => !oldIndex.ContainsKey(x.Key)))
                        changes.Add(new DocumentChange(now.Value.d, DocumentChange.Type.Added, null, now.Value.i));
                    foreach (var now in newIndex.Where(x => oldIndex.ContainsKey(x.Key) && !Nullable.Equals(oldIndex[x.Key].d.UpdateTime, x.Value.d.UpdateTime)))
                        changes.Add(new DocumentChange(now.Value.d, DocumentChange.Type.Modified, oldIndex[now.Key].i, now.Value.i));
                    if (changes.Count == 0) return;
                }
                _last = current;
                var snapshot = new QuerySnapshot(_query, current, changes, readTime);
                _owner.Enqueue(token => _callback(snapshot, token));
            }
        }

        /// <summary>Reads a document after each commit that touches it.</summary>
        private sealed class DocumentWatch : IStoreListener
        {
            private readonly FirestoreChangeListener _owner;
            private readonly DocumentReference _document;
            private readonly Func<DocumentSnapshot, CancellationToken, Task> _callback;
            private bool _started;

            internal DocumentWatch(FirestoreChangeListener owner, DocumentReference document, Func<DocumentSnapshot, CancellationToken, Task> callback)
            {
                _owner = owner;
                _document = document;
                _callback = callback;
            }

            public void OnCommit(LocalDocumentStore store, ICollection<string> changedPaths, Timestamp readTime)
            {
                if (_started && !changedPaths.Contains(_document.RelativePath)) return;
                _started = true;
                DocumentSnapshot snapshot = DocumentSnapshot.From(_document, store.GetUnlocked(_document.RelativePath), readTime);
                _owner.Enqueue(token => _callback(snapshot, token));
            }
        }
    }
}
