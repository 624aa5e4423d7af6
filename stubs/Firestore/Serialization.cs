// Replacement for the Google.Cloud.Firestore package (not served here): part of a small working
// document store on this machine. This file: turning the program's values into stored field
// values and back (dictionaries, lists, anonymous objects and [FirestoreData] classes through
// reflection), and the value order the queries compare by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Google.Cloud.Firestore
{
    /// <summary>
    /// Stored values are null, bool, long, double, string, Timestamp, byte[], DocumentReference,
    /// List&lt;object&gt; and Dictionary&lt;string, object&gt;; sentinels may stand in maps being written.
    /// </summary>
    internal static class ValueConverter
    {
        // ---- to stored values ----

        internal static Dictionary<string, object> SerializeMap(object value)
        {
            object serialized = Serialize(value, true);
            if (serialized is Dictionary<string, object> map) return map;
            throw new ArgumentException("A document must be a map, a dictionary or an object with properties, not " + (value?.GetType().Name ?? "null"));
        }

        internal static object Serialize(object value, bool allowSentinels = false)
        {
            switch (value)
            {
                case null: return null;
                case FieldValue.Sentinel sentinel:
                    if (!allowSentinels) throw new ArgumentException(sentinel + " cannot be used here");
                    if (sentinel.RawValues != null && sentinel.Values == null)
                        sentinel.Values = sentinel.RawValues.Select(x => Serialize(x)).ToList();
                    return sentinel;
                case string s: return s;
                case bool b: return b;
                case Enum e: return Convert.ToInt64(e, CultureInfo.InvariantCulture);
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _: case char _:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case ulong ul: return checked((long)ul);
                case float f: return (double)f;
                case double d: return d;
                case decimal m: return (double)m;
                case DateTime dt: return Timestamp.FromDateTime(dt).TruncateToMicroseconds();
                case DateTimeOffset dto: return Timestamp.FromDateTimeOffset(dto).TruncateToMicroseconds();
                case Timestamp ts: return ts.TruncateToMicroseconds();
                case byte[] bytes: return bytes.ToArray();
                case DocumentReference reference: return reference;
                case IDictionary<string, object> dict:
                    return dict.ToDictionary(kv => kv.Key, kv => Serialize(kv.Value, allowSentinels));
                case IDictionary idict:
                    {
                        var map = new Dictionary<string, object>();
                        foreach (DictionaryEntry entry in idict)
                            map[Convert.ToString(entry.Key, CultureInfo.InvariantCulture)] = Serialize(entry.Value, allowSentinels);
                        return map;
                    }
                case IEnumerable list:
                    // Nested lists are accepted here, though Firestore does not store an array
                    // directly inside another array.
                    return list.Cast<object>().Select(x => Serialize(x)).ToList();
            }

            Type type = value.GetType();
            if (type.GetCustomAttribute<FirestoreDataAttribute>() != null)
            {
                var map = new Dictionary<string, object>();
                foreach (MappedProperty property in MappedProperty.Of(type))
                    map[property.Name] = Serialize(property.Info.GetValue(value), allowSentinels);
                return map;
            }
            if (IsAnonymous(type))
            {
                return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .ToDictionary(p => p.Name, p => Serialize(p.GetValue(value), allowSentinels));
            }
            throw new ArgumentException("Unable to create converter for type " + type.FullName + ": it is not a dictionary, an anonymous type or a [FirestoreData] class");
        }

        private static bool IsAnonymous(Type type) =>
            type.GetCustomAttribute<CompilerGeneratedAttribute>() != null && type.Name.StartsWith("<>") && type.Name.Contains("Anon");

        // ---- copies ----

        internal static object DeepCopy(object value)
        {
            switch (value)
            {
                case Dictionary<string, object> map: return map.ToDictionary(kv => kv.Key, kv => DeepCopy(kv.Value));
                case List<object> list: return list.Select(DeepCopy).ToList();
                case byte[] bytes: return bytes.ToArray();
                default: return value;
            }
        }

        internal static Dictionary<string, object> DeepCopyMap(Dictionary<string, object> map) => (Dictionary<string, object>)DeepCopy(map);

        // ---- from stored values ----

        internal static T Deserialize<T>(object value) => (T)Deserialize(value, typeof(T));

        internal static object Deserialize(object value, Type target)
        {
            if (target == typeof(object)) return DeepCopy(value);

            Type nullable = Nullable.GetUnderlyingType(target);
            if (value == null)
            {
                if (!target.IsValueType || nullable != null) return null;
                throw new ArgumentException("Cannot convert a null value to " + target.Name);
            }
            if (nullable != null) target = nullable;

            if (target.IsInstanceOfType(value) && !(value is Dictionary<string, object>) && !(value is List<object>))
                return DeepCopy(value);

            if (target.IsEnum)
            {
                // A stored string is also accepted here and parsed as an enum name, ignoring case;
                // by default the real library reads enums only as numbers unless a name converter
                // is attached.
                if (value is string name) return Enum.Parse(target, name, true);
                if (value is long || value is double) return Enum.ToObject(target, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (IsNumeric(target) && (value is long || value is double))
            {
                if (value is double d && target != typeof(double) && target != typeof(float) && target != typeof(decimal) && d != Math.Floor(d))
                    throw new ArgumentException("Cannot convert the value " + d + " to " + target.Name + " without losing its fraction");
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            if (value is Timestamp ts)
            {
                if (target == typeof(DateTime)) return ts.ToDateTime();
                if (target == typeof(DateTimeOffset)) return ts.ToDateTimeOffset();
            }
            if (value is Dictionary<string, object> map)
                return DeserializeMap(map, target);
            if (value is List<object> list)
                return DeserializeList(list, target);
            throw new ArgumentException("Cannot convert a stored " + value.GetType().Name + " value to " + target.Name);
        }

        private static bool IsNumeric(Type type) =>
            type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) || type == typeof(sbyte) ||
            type == typeof(uint) || type == typeof(ulong) || type == typeof(ushort) || type == typeof(double) || type == typeof(float) || type == typeof(decimal);

        private static object DeserializeMap(Dictionary<string, object> map, Type target)
        {
            Type dictionaryType = FindGeneric(target, typeof(IDictionary<,>));
            if (dictionaryType != null || target == typeof(IDictionary))
            {
                Type valueType = dictionaryType?.GetGenericArguments()[1] ?? typeof(object);
                Type keyType = dictionaryType?.GetGenericArguments()[0] ?? typeof(string);
                Type concrete = target.IsInterface ? typeof(Dictionary<,>).MakeGenericType(keyType, valueType) : target;
                var result = (IDictionary)Activator.CreateInstance(concrete);
                foreach (var kv in map)
                    result[ConvertKey(kv.Key, keyType)] = Deserialize(kv.Value, valueType);
                return result;
            }
            if (target.GetCustomAttribute<FirestoreDataAttribute>() != null)
            {
                var attribute = target.GetCustomAttribute<FirestoreDataAttribute>();
                object result = Activator.CreateInstance(target, true);
                List<MappedProperty> properties = MappedProperty.Of(target);
                foreach (var kv in map)
                {
                    MappedProperty property = properties.FirstOrDefault(p => p.Name == kv.Key);
                    if (property == null)
                    {
                        // Warn is treated like Ignore here, so an unknown field is dropped without
                        // any warning; the real library logs a warning for Warn.
                        if (attribute.UnknownPropertyHandling == UnknownPropertyHandling.Throw)
                            throw new ArgumentException("Type " + target.Name + " has no property for the field " + kv.Key);
                        continue;
                    }
                    if (property.Info.CanWrite)
                        property.Info.SetValue(result, Deserialize(kv.Value, property.Info.PropertyType));
                }
                return result;
            }
            throw new ArgumentException("Cannot convert a map to " + target.Name + ": it is not a dictionary or a [FirestoreData] class");
        }

        private static object ConvertKey(string key, Type keyType)
        {
            if (keyType == typeof(string) || keyType == typeof(object)) return key;
            if (keyType.IsEnum) return Enum.Parse(keyType, key);
            return Convert.ChangeType(key, keyType, CultureInfo.InvariantCulture);
        }

        private static object DeserializeList(List<object> list, Type target)
        {
            if (target.IsArray)
            {
                Type elementType = target.GetElementType();
                Array array = Array.CreateInstance(elementType, list.Count);
                for (int i = 0; i < list.Count; i++) array.SetValue(Deserialize(list[i], elementType), i);
                return array;
            }
            Type enumerableType = FindGeneric(target, typeof(IEnumerable<>));
            Type element = enumerableType?.GetGenericArguments()[0] ?? typeof(object);
            Type concrete = target.IsInterface || target == typeof(IEnumerable) ? typeof(List<>).MakeGenericType(element) : target;
            if (!typeof(IList).IsAssignableFrom(concrete))
            {
                // Other collections (HashSet, ObservableCollection...) take the items through Add.
                object collection = Activator.CreateInstance(concrete);
                MethodInfo add = concrete.GetMethod("Add", new[] { element });
                if (add == null) throw new ArgumentException("Cannot convert an array to " + target.Name);
                foreach (object item in list) add.Invoke(collection, new[] { Deserialize(item, element) });
                return collection;
            }
            var result = (IList)Activator.CreateInstance(concrete);
            foreach (object item in list) result.Add(Deserialize(item, element));
            return result;
        }

        private static Type FindGeneric(Type type, Type genericDefinition)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == genericDefinition) return type;
            return type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == genericDefinition);
        }

        // ---- order and equality, as the server compares values ----

        private static int TypeOrder(object value)
        {
            // There is no rank here for geo points, which Firestore orders between references and
            // arrays; any value not listed, maps included, takes rank 8.
            switch (value)
            {
                case null: return 0;
                case bool _: return 1;
                case long _: case double _: return 2;
                case Timestamp _: return 3;
                case string _: return 4;
                case byte[] _: return 5;
                case DocumentReference _: return 6;
                case List<object> _: return 7;
                default: return 8;
            }
        }

        internal static bool SameKind(object a, object b) => TypeOrder(a) == TypeOrder(b);

        internal static int Compare(object a, object b)
        {
            int order = TypeOrder(a).CompareTo(TypeOrder(b));
            if (order != 0) return order;
            switch (a)
            {
                case null: return 0;
                case bool ab: return ab.CompareTo((bool)b);
                case long al when b is long bl: return al.CompareTo(bl);
                case long _:
                case double _:
                    double ad = Convert.ToDouble(a, CultureInfo.InvariantCulture), bd = Convert.ToDouble(b, CultureInfo.InvariantCulture);
                    if (double.IsNaN(ad)) return double.IsNaN(bd) ? 0 : -1;
                    if (double.IsNaN(bd)) return 1;
                    return ad.CompareTo(bd);
                case Timestamp at: return at.CompareTo((Timestamp)b);
                // Firestore orders strings by their UTF-8 bytes, but CompareOrdinal compares
                // UTF-16 code units, so a character from U+E000 to U+FFFF sorts after a surrogate
                // pair here and before it in Firestore.
                case string sa: return string.CompareOrdinal(sa, (string)b);
                case byte[] ba:
                    {
                        byte[] bb = (byte[])b;
                        for (int i = 0; i < Math.Min(ba.Length, bb.Length); i++)
                            if (ba[i] != bb[i]) return ba[i].CompareTo(bb[i]);
                        return ba.Length.CompareTo(bb.Length);
                    }
                // Firestore compares references segment by segment, but this compares the whole
                // joined path, so a character below '/' in a segment can reverse the order:
                // "c/a-b" sorts before "c/a/x" here, while Firestore puts "c/a/x" first because
                // segment "a" is shorter than "a-b".
                case DocumentReference ra: return string.CompareOrdinal(ra.RelativePath, ((DocumentReference)b).RelativePath);
                case List<object> la:
                    {
                        var lb = (List<object>)b;
                        for (int i = 0; i < Math.Min(la.Count, lb.Count); i++)
                        {
                            int c = Compare(la[i], lb[i]);
                            if (c != 0) return c;
                        }
                        return la.Count.CompareTo(lb.Count);
                    }
                case Dictionary<string, object> ma:
                    {
                        var mb = (Dictionary<string, object>)b;
                        var ka = ma.Keys.OrderBy(k => k, StringComparer.Ordinal).ToList();
                        var kb = mb.Keys.OrderBy(k => k, StringComparer.Ordinal).ToList();
                        for (int i = 0; i < Math.Min(ka.Count, kb.Count); i++)
                        {
                            int c = string.CompareOrdinal(ka[i], kb[i]);
                            if (c != 0) return c;
                            c = Compare(ma[ka[i]], mb[kb[i]]);
                            if (c != 0) return c;
                        }
                        return ka.Count.CompareTo(kb.Count);
                    }
            }
            return 0;
        }

        internal static bool ValueEquals(object a, object b)
        {
            if (a is double da && double.IsNaN(da)) return b is double db && double.IsNaN(db);
            return SameKind(a, b) && Compare(a, b) == 0;
        }

        // ---- nested fields ----

        internal static bool TryGetPath(Dictionary<string, object> map, FieldPath path, out object value)
        {
            value = map;
            foreach (string segment in path.Segments)
            {
                if (!(value is Dictionary<string, object> current) || !current.TryGetValue(segment, out value))
                {
                    value = null;
                    return false;
                }
            }
            return true;
        }

        /// <summary>Puts a value at a path, making the maps on the way; a Delete removes the field.</summary>
        internal static void SetPath(Dictionary<string, object> map, FieldPath path, object value, Timestamp commitTime)
        {
            Dictionary<string, object> current = map;
            for (int i = 0; i < path.Segments.Count - 1; i++)
            {
                string segment = path.Segments[i];
                if (!current.TryGetValue(segment, out object next) || !(next is Dictionary<string, object> nextMap))
                {
                    if (value is FieldValue.Sentinel s && s.Kind == FieldValue.SentinelKind.Delete) return;
                    nextMap = new Dictionary<string, object>();
                    current[segment] = nextMap;
                }
                current = nextMap;
            }
            string last = path.Segments[path.Segments.Count - 1];
            current.TryGetValue(last, out object existing);
            if (value is FieldValue.Sentinel sentinel)
            {
                switch (sentinel.Kind)
                {
                    case FieldValue.SentinelKind.Delete:
                        current.Remove(last);
                        return;
                    case FieldValue.SentinelKind.ArrayUnion:
                        {
                            var list = existing is List<object> old ? old.ToList() : new List<object>();
                            foreach (object item in sentinel.Values)
                                if (!list.Any(x => ValueEquals(x, item))) list.Add(DeepCopy(item));
                            current[last] = list;
                            return;
                        }
                }
            }
            current[last] = StripSentinels(value, commitTime);
        }

        /// <summary>Resolves the sentinels inside a value written whole.</summary>
        internal static object StripSentinels(object value, Timestamp commitTime)
        {
            if (value is Dictionary<string, object> map)
            {
                var result = new Dictionary<string, object>();
                foreach (var kv in map)
                    SetPath(result, new FieldPath(kv.Key), kv.Value, commitTime);
                return result;
            }
            if (value is FieldValue.Sentinel)
            {
                var holder = new Dictionary<string, object>();
                SetPath(holder, new FieldPath("v"), value, commitTime);
                return holder.TryGetValue("v", out object v) ? v : null;
            }
            return DeepCopy(value);
        }

        /// <summary>The paths of the leaves of a map being merged: nested maps are merged field by field.</summary>
        internal static IEnumerable<KeyValuePair<FieldPath, object>> Leaves(Dictionary<string, object> map, string[] prefix = null)
        {
            prefix = prefix ?? new string[0];
            foreach (var kv in map)
            {
                string[] segments = prefix.Concat(new[] { kv.Key }).ToArray();
                if (kv.Value is Dictionary<string, object> nested && nested.Count > 0)
                {
                    foreach (var leaf in Leaves(nested, segments)) yield return leaf;
                }
                else
                {
                    yield return new KeyValuePair<FieldPath, object>(new FieldPath(segments), kv.Value);
                }
            }
        }
    }

    /// <summary>A property of a [FirestoreData] class and the field it maps to.</summary>
    internal sealed class MappedProperty
    {
        private static readonly Dictionary<Type, List<MappedProperty>> Cache = new Dictionary<Type, List<MappedProperty>>();

        internal PropertyInfo Info { get; private set; }
        internal string Name { get; private set; }

        internal static List<MappedProperty> Of(Type type)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue(type, out var list)) return list;
                list = new List<MappedProperty>();
                foreach (PropertyInfo info in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
                {
                    var property = info.GetCustomAttribute<FirestorePropertyAttribute>();
                    if (property != null) list.Add(new MappedProperty { Info = info, Name = property.Name ?? info.Name });
                }
                Cache[type] = list;
                return list;
            }
        }
    }
}
