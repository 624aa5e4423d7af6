// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: field paths, the special write values (FieldValue),
// SetOptions, Precondition, WriteResult and the mapping attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Google.Cloud.Firestore
{
    /// <summary>A path to a field, one name per nesting level.</summary>
    public sealed class FieldPath : IEquatable<FieldPath>
    {
        internal const string DocumentIdName = "__name__";

        private readonly string[] _segments;

        public FieldPath(params string[] segments)
        {
            if (segments == null || segments.Length == 0 || segments.Any(string.IsNullOrEmpty))
                throw new ArgumentException("A field path needs at least one non-empty segment", nameof(segments));
            _segments = segments.ToArray();
        }

        /// <summary>Stands for the document's ID in queries.</summary>
        public static FieldPath DocumentId { get; } = new FieldPath(DocumentIdName);

        /// <summary>Reads "a.b.c" as the path a, b, c.</summary>
        public static FieldPath FromDotSeparatedString(string dotSeparatedString)
        {
            if (string.IsNullOrEmpty(dotSeparatedString))
                throw new ArgumentException("A field path cannot be empty", nameof(dotSeparatedString));
            return new FieldPath(dotSeparatedString.Split('.'));
        }

        internal IReadOnlyList<string> Segments => _segments;

        internal bool IsDocumentId => _segments.Length == 1 && _segments[0] == DocumentIdName;

        internal bool StartsWith(FieldPath other) => other._segments.Length <= _segments.Length && other._segments.SequenceEqual(_segments.Take(other._segments.Length));

        public bool Equals(FieldPath other) => other != null && _segments.SequenceEqual(other._segments);

        public override bool Equals(object obj) => Equals(obj as FieldPath);

        public override int GetHashCode() => _segments.Aggregate(17, (h, s) => h * 31 + s.GetHashCode());

        public override string ToString() => string.Join(".", _segments);
    }

    /// <summary>Special values that change a field when written instead of setting it.</summary>
    public static class FieldValue
    {
        /// <summary>Removes the field.</summary>
        public static object Delete { get; } = new Sentinel(SentinelKind.Delete, null);

        /// <summary>Adds the values that the array field does not hold yet.</summary>
        public static object ArrayUnion(params object[] values) => new Sentinel(SentinelKind.ArrayUnion, values ?? new object[0]);

        internal enum SentinelKind { Delete, ArrayUnion }

        internal sealed class Sentinel
        {
            internal Sentinel(SentinelKind kind, object[] values)
            {
                Kind = kind;
                RawValues = values;
            }

            internal SentinelKind Kind { get; }
            internal object[] RawValues { get; }
            internal List<object> Values { get; set; }

            public override string ToString() => "FieldValue." + Kind;
        }
    }

    /// <summary>Whether a Set replaces the document or merges into it.</summary>
    public sealed class SetOptions
    {
        private SetOptions(bool merge)
        {
            Merge = merge;
        }

        /// <summary>Replaces the whole document.</summary>
        public static SetOptions Overwrite { get; } = new SetOptions(false);

        /// <summary>Writes only the fields given, keeping the others.</summary>
        public static SetOptions MergeAll { get; } = new SetOptions(true);

        public bool Merge { get; }
    }

    /// <summary>A condition the document must meet for a write to go ahead.</summary>
    public sealed class Precondition
    {
        private Precondition(bool? exists)
        {
            Exists = exists;
        }

        public static Precondition None { get; } = new Precondition(null);

        public static Precondition MustExist { get; } = new Precondition(true);

        public bool? Exists { get; }
    }

    /// <summary>The outcome of one write.</summary>
    public sealed class WriteResult
    {
        internal WriteResult(Timestamp updateTime) { UpdateTime = updateTime; }

        public Timestamp UpdateTime { get; }
    }

    /// <summary>Marks a class whose properties map to document fields.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public sealed class FirestoreDataAttribute : Attribute
    {
        public FirestoreDataAttribute() { }

        public FirestoreDataAttribute(UnknownPropertyHandling unknownPropertyHandling) { UnknownPropertyHandling = unknownPropertyHandling; }

        public UnknownPropertyHandling UnknownPropertyHandling { get; set; } = UnknownPropertyHandling.Warn;
    }

    /// <summary>Marks a property that maps to a document field, optionally under another name.</summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class FirestorePropertyAttribute : Attribute
    {
        public FirestorePropertyAttribute() { }

        public FirestorePropertyAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    /// <summary>What reading a field that the class lacks does.</summary>
    public enum UnknownPropertyHandling
    {
        Warn,
        Ignore,
        Throw
    }
}
