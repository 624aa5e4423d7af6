// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: the store itself. Each project/database has one store
// in memory, shared by every FirestoreDb made for it in this process. When the environment
// variable FIRESTORE_LOCAL_FOLDER names a folder, the store is loaded from and saved after every
// commit to "<project>.json" in that folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Grpc.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Google.Cloud.Firestore
{
    /// <summary>A stored document: its fields and when it was created and last written.</summary>
    internal sealed class StoredDocument
    {
        internal Dictionary<string, object> Data;
        internal Timestamp CreateTime;
        internal Timestamp UpdateTime;
    }

    /// <summary>One write waiting for a commit.</summary>
    internal sealed class PendingWrite
    {
        internal enum WriteKind { Set, Update, Delete }

        internal WriteKind Kind;
        internal DocumentReference Document;
        internal Dictionary<string, object> Data;
        internal SetOptions Options;
        internal List<KeyValuePair<FieldPath, object>> Updates;
        internal Precondition Precondition;
    }

    /// <summary>Something told about every commit: a query or document listener.</summary>
    internal interface IStoreListener
    {
        void OnCommit(LocalDocumentStore store, ICollection<string> changedPaths, Timestamp readTime);
    }

    internal sealed class LocalDocumentStore
    {
        private static readonly Dictionary<string, LocalDocumentStore> Stores = new Dictionary<string, LocalDocumentStore>();

        private readonly object _gate = new object();
        private readonly Dictionary<string, StoredDocument> _documents = new Dictionary<string, StoredDocument>(StringComparer.Ordinal);
        private readonly List<IStoreListener> _listeners = new List<IStoreListener>();
        private readonly string _file;
        private Timestamp _lastCommit;

        private LocalDocumentStore(string file, FirestoreDb owner)
        {
            _file = file;
            if (_file != null && File.Exists(_file)) Load(owner);
        }

        /// <summary>The store of a project and database, made on first use.</summary>
        internal static LocalDocumentStore For(FirestoreDb db)
        {
            string key = db.ProjectId + "/" + db.DatabaseId;
            lock (Stores)
            {
                if (!Stores.TryGetValue(key, out LocalDocumentStore store))
                {
                    string folder = Environment.GetEnvironmentVariable("FIRESTORE_LOCAL_FOLDER");
                    string file = null;
                    if (!string.IsNullOrEmpty(folder))
                    {
                        string name = db.DatabaseId == FirestoreDb.DefaultDatabaseId ? db.ProjectId : db.ProjectId + "_" + db.DatabaseId;
                        foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
                        Directory.CreateDirectory(folder);
                        file = Path.Combine(folder, name + ".json");
                    }
                    store = new LocalDocumentStore(file, db);
                    Stores[key] = store;
                }
                return store;
            }
        }

        /// <summary>Runs a reader under the store's lock, so it sees one consistent state.</summary>
        internal T Read<T>(Func<T> reader)
        {
            lock (_gate) return reader();
        }

        /// <summary>The current time of the store (never before the last commit).</summary>
        internal Timestamp Now
        {
            get { lock (_gate) return NextTime(false); }
        }

        private Timestamp NextTime(bool advance)
        {
            Timestamp now = Timestamp.GetCurrentTimestamp();
            if (now <= _lastCommit)
                now = advance ? Timestamp.FromDateTime(_lastCommit.ToDateTime().AddTicks(10)) : _lastCommit;
            return now;
        }

        /// <summary>Only under the lock: the stored document at a path, or null.</summary>
        internal StoredDocument GetUnlocked(string path) => _documents.TryGetValue(path, out StoredDocument doc) ? doc : null;

        /// <summary>Only under the lock: the documents directly in a collection.</summary>
        internal IEnumerable<KeyValuePair<string, StoredDocument>> CollectionUnlocked(string collectionPath)
        {
            return _documents.Where(entry => entry.Key.Substring(0, entry.Key.LastIndexOf('/')) == collectionPath);
        }

        internal void AddListener(IStoreListener listener)
        {
            lock (_gate)
            {
                _listeners.Add(listener);
                listener.OnCommit(this, null, NextTime(false));
            }
        }

        internal void RemoveListener(IStoreListener listener)
        {
            lock (_gate) _listeners.Remove(listener);
        }

        /// <summary>
        /// Applies the writes together or not at all. readVersions (from a transaction) names the documents
        /// read and the update time each had (null when missing); if any changed since, the commit is aborted.
        /// </summary>
        internal IList<WriteResult> Commit(IList<PendingWrite> writes, IDictionary<string, Timestamp?> readVersions = null)
        {
            lock (_gate)
            {
                if (readVersions != null)
                {
                    foreach (var read in readVersions)
                    {
                        Timestamp? current = GetUnlocked(read.Key)?.UpdateTime;
                        // Transaction reads are checked only here. Each document's update time is
                        // compared with the one seen when it was read, and a document missing both
                        // times counts as unchanged; any difference aborts the commit. The real
                        // service instead locks the documents that a transaction in the server
                        // library reads.
                        if (!Nullable.Equals(current, read.Value))
                            throw new RpcException(new Status(StatusCode.Aborted, "Transaction aborted: the document " + read.Key + " changed after it was read"));
                    }
                }

                Timestamp commitTime = NextTime(true);
                var changed = new Dictionary<string, StoredDocument>(StringComparer.Ordinal);
                var results = new List<WriteResult>();

                foreach (PendingWrite write in writes)
                {
                    string path = write.Document.RelativePath;
                    StoredDocument existing = changed.ContainsKey(path) ? changed[path] : GetUnlocked(path);
                    CheckPrecondition(write, existing, path);

                    if (write.Kind == PendingWrite.WriteKind.Delete)
                    {
                        changed[path] = null;
                        results.Add(new WriteResult(commitTime));
                        continue;
                    }

                    Dictionary<string, object> data;
                    if (write.Kind == PendingWrite.WriteKind.Update)
                    {
                        data = ValueConverter.DeepCopyMap(existing.Data);
                        foreach (var update in write.Updates)
                            ValueConverter.SetPath(data, update.Key, update.Value, commitTime);
                    }
                    else if (write.Options != null && write.Options.Merge)
                    {
                        data = existing != null ? ValueConverter.DeepCopyMap(existing.Data) : new Dictionary<string, object>();
                        foreach (var leaf in ValueConverter.Leaves(write.Data))
                            ValueConverter.SetPath(data, leaf.Key, leaf.Value, commitTime);
                    }
                    else
                    {
                        data = (Dictionary<string, object>)ValueConverter.StripSentinels(write.Data, commitTime);
                    }

                    changed[path] = new StoredDocument
                    {
                        Data = data,
                        CreateTime = existing?.CreateTime ?? commitTime,
                        UpdateTime = commitTime
                    };
                    results.Add(new WriteResult(commitTime));
                }

                foreach (var entry in changed)
                {
                    if (entry.Value == null) _documents.Remove(entry.Key);
                    else _documents[entry.Key] = entry.Value;
                }
                _lastCommit = commitTime;
                Save();

                // Listeners are called synchronously here, under the store's lock and before
                // Commit returns, with the paths this commit changed. The real library delivers
                // listener snapshots asynchronously, as the server streams them.
                foreach (IStoreListener listener in _listeners.ToList())
                    listener.OnCommit(this, changed.Keys, commitTime);
                return results;
            }
        }

        private static void CheckPrecondition(PendingWrite write, StoredDocument existing, string path)
        {
            if (write.Kind == PendingWrite.WriteKind.Update && existing == null)
                throw new RpcException(new Status(StatusCode.NotFound, "No document to update: " + path));
            Precondition precondition = write.Precondition;
            if (precondition == null) return;
            if (precondition.Exists == true && existing == null)
                throw new RpcException(new Status(StatusCode.NotFound, "No document found: " + path));
        }

        // ---- persistence ----

        private void Save()
        {
            if (_file == null) return;
            var documents = new JObject();
            foreach (var entry in _documents.OrderBy(x => x.Key, StringComparer.Ordinal))
            {
                documents[entry.Key] = new JObject
                {
                    ["createTime"] = EncodeTime(entry.Value.CreateTime),
                    ["updateTime"] = EncodeTime(entry.Value.UpdateTime),
                    ["fields"] = EncodeMap(entry.Value.Data)
                };
            }
            var root = new JObject { ["lastCommit"] = EncodeTime(_lastCommit), ["documents"] = documents };
            string temp = _file + ".tmp";
            File.WriteAllText(temp, root.ToString(Formatting.Indented));
            if (File.Exists(_file)) File.Replace(temp, _file, null);
            else File.Move(temp, _file);
        }

        private void Load(FirestoreDb owner)
        {
            JObject root = JObject.Parse(File.ReadAllText(_file));
            _lastCommit = DecodeTime((string)root["lastCommit"]);
            foreach (JProperty property in ((JObject)root["documents"]).Properties())
            {
                _documents[property.Name] = new StoredDocument
                {
                    CreateTime = DecodeTime((string)property.Value["createTime"]),
                    UpdateTime = DecodeTime((string)property.Value["updateTime"]),
                    Data = DecodeMap((JObject)property.Value["fields"], owner)
                };
            }
        }

        private static string EncodeTime(Timestamp time) => time.Seconds.ToString(CultureInfo.InvariantCulture) + ":" + time.Nanoseconds.ToString(CultureInfo.InvariantCulture);

        private static Timestamp DecodeTime(string text)
        {
            if (string.IsNullOrEmpty(text)) return default(Timestamp);
            string[] parts = text.Split(':');
            long seconds = long.Parse(parts[0], CultureInfo.InvariantCulture);
            int nanos = int.Parse(parts[1], CultureInfo.InvariantCulture);
            return Timestamp.FromDateTime(new DateTime(621355968000000000L + seconds * TimeSpan.TicksPerSecond + nanos / 100, DateTimeKind.Utc));
        }

        private static JObject EncodeMap(Dictionary<string, object> map)
        {
            var result = new JObject();
            foreach (var kv in map) result[kv.Key] = Encode(kv.Value);
            return result;
        }

        private static JToken Encode(object value)
        {
            switch (value)
            {
                case null: return JValue.CreateNull();
                case bool b: return new JValue(b);
                case long l: return new JValue(l);
                case double d: return new JObject { ["$double"] = d.ToString("R", CultureInfo.InvariantCulture) };
                case string s: return new JValue(s);
                case Timestamp t: return new JObject { ["$timestamp"] = EncodeTime(t) };
                case byte[] bytes: return new JObject { ["$bytes"] = Convert.ToBase64String(bytes) };
                case DocumentReference reference: return new JObject { ["$reference"] = reference.RelativePath };
                case List<object> list: return new JArray(list.Select(Encode));
                case Dictionary<string, object> map: return new JObject { ["$map"] = EncodeMap(map) };
                default: throw new InvalidOperationException("Cannot store a value of type " + value.GetType().Name);
            }
        }

        private static Dictionary<string, object> DecodeMap(JObject json, FirestoreDb owner)
        {
            return json.Properties().ToDictionary(p => p.Name, p => Decode(p.Value, owner));
        }

        private static object Decode(JToken token, FirestoreDb owner)
        {
            switch (token.Type)
            {
                case JTokenType.Null: return null;
                case JTokenType.Boolean: return (bool)token;
                case JTokenType.Integer: return (long)token;
                case JTokenType.Float: return (double)token;
                case JTokenType.String: return (string)token;
                case JTokenType.Array: return token.Select(x => Decode(x, owner)).ToList();
            }
            var obj = (JObject)token;
            if (obj["$double"] != null) return double.Parse((string)obj["$double"], CultureInfo.InvariantCulture);
            if (obj["$timestamp"] != null) return DecodeTime((string)obj["$timestamp"]);
            if (obj["$bytes"] != null) return Convert.FromBase64String((string)obj["$bytes"]);
            if (obj["$reference"] != null) return owner.Document((string)obj["$reference"]);
            return DecodeMap((JObject)obj["$map"], owner);
        }
    }
}
