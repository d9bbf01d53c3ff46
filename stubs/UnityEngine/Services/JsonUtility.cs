// Stand-in for the Unity engine: JsonUtility. It follows Unity's serialization rules and hands the JSON
// reading and writing to System.Text.Json (JsonDocument / Utf8JsonWriter); the fields are found by reflection.
//
// The rules:
// - written/read: public instance fields and non-public ones marked [SerializeField]; not properties,
//   static, const, readonly or [NonSerialized] fields; base-class fields come first;
// - field types: bool, the integer types, char, float, double, string, enums (as numbers), [Serializable]
//   classes and structs (nested as objects), the engine's value types (Vector3, Color...), engine object
//   references (as {"instanceID":n}), and T[] / List<T> of those (no nested arrays); anything else is skipped;
// - on output a null string is "", a null nested object is written as a new one, a null array/list as [];
//   nesting stops at depth 10 (as Unity's limit);
// - FromJson runs the type's constructor, so keys missing from the JSON keep the initializer values;
//   unknown keys are ignored; the top level must be an object.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;

        enum Kind { Unsupported, Bool, Integer, Float, Double, Char, String, Enum, Object, EngineRef, Array, List }

        static readonly ConcurrentDictionary<Type, FieldInfo[]> fieldCache = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly ConcurrentDictionary<Type, Kind> kindCache = new ConcurrentDictionary<Type, Kind>();

        static readonly JsonDocumentOptions readOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
            MaxDepth = 256,
        };

        // ------------------------------------------------------------------ public surface

        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return string.Empty;
            Type type = obj.GetType();
            // The top-level object is written whether or not its class is [Serializable], as in Unity.
            if (type.IsPrimitive || type == typeof(string) || type.IsEnum || IsCollection(type)) return "{}";

            var stream = new MemoryStream();
            var options = new JsonWriterOptions
            {
                Indented = prettyPrint,
                IndentSize = 4,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                SkipValidation = false,
            };
            using (var writer = new Utf8JsonWriter(stream, options))
            {
                WriteObject(writer, obj, 0);
            }
            return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return null;
            if (IsEngineObjectType(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (type.IsAbstract || type.IsInterface || type.IsArray || type.IsPrimitive || type == typeof(string))
                throw new ArgumentException("JSON must represent an object type.");

            using (JsonDocument doc = Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                object target = NewInstance(type);
                ReadObject(doc.RootElement, target, 0);
                return target;
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            using (JsonDocument doc = Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                ReadObject(doc.RootElement, objectToOverwrite, 0);
            }
        }

        // ------------------------------------------------------------------ writing

        static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            if (obj is ISerializationCallbackReceiver receiver) receiver.OnBeforeSerialize();
            writer.WriteStartObject();
            foreach (FieldInfo field in FieldsOf(obj.GetType()))
            {
                Type ft = field.FieldType;
                Kind kind = Classify(ft);
                if (kind == Kind.Object && depth >= MaxDepth) continue;
                writer.WritePropertyName(field.Name);
                WriteValue(writer, field.GetValue(obj), ft, kind, depth);
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, object value, Type type, Kind kind, int depth)
        {
            switch (kind)
            {
                case Kind.Bool:
                    writer.WriteBooleanValue((bool)value);
                    break;
                case Kind.Integer:
                    if (type == typeof(ulong)) writer.WriteNumberValue((ulong)value);
                    else writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    break;
                case Kind.Char:
                    writer.WriteNumberValue((int)(char)value);
                    break;
                case Kind.Float:
                    WriteFloating(writer, (float)value, (float)value);
                    break;
                case Kind.Double:
                    WriteFloating(writer, (double)value, (double)value);
                    break;
                case Kind.String:
                    writer.WriteStringValue((string)value ?? string.Empty);
                    break;
                case Kind.Enum:
                    WriteEnum(writer, value);
                    break;
                case Kind.EngineRef:
                    writer.WriteStartObject();
                    writer.WriteNumber("instanceID", InstanceIdOf(value));
                    writer.WriteEndObject();
                    break;
                case Kind.Object:
                    // A nested object is written with the fields of its runtime class, because
                    // WriteObject collects fields from obj.GetType(), so a subclass instance held
                    // in a field whose declared type is its base class also writes the subclass's
                    // own fields. Unity serializes such a field by its declared type and writes
                    // only the base class's fields.
                    WriteObject(writer, value ?? NewInstance(type), depth + 1);
                    break;
                case Kind.Array:
                case Kind.List:
                    {
                        Type elementType = ElementType(type);
                        Kind elementKind = ClassifyElement(elementType);
                        writer.WriteStartArray();
                        if (value != null && !(elementKind == Kind.Object && depth + 1 >= MaxDepth))
                        {
                            foreach (object item in (IEnumerable)value)
                                WriteValue(writer, item, elementType, elementKind, depth + 1);
                        }
                        writer.WriteEndArray();
                        break;
                    }
            }
        }

        static void WriteFloating(Utf8JsonWriter writer, double check, object value)
        {
            if (double.IsNaN(check)) { writer.WriteStringValue("NaN"); return; }
            if (double.IsPositiveInfinity(check)) { writer.WriteStringValue("Infinity"); return; }
            if (double.IsNegativeInfinity(check)) { writer.WriteStringValue("-Infinity"); return; }
            if (value is float f) writer.WriteNumberValue(f); // shortest text that reads back to the same float
            else writer.WriteNumberValue((double)value);
        }

        static void WriteEnum(Utf8JsonWriter writer, object value)
        {
            Type underlying = Enum.GetUnderlyingType(value.GetType());
            if (underlying == typeof(ulong)) writer.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
            else writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
        }

        // ------------------------------------------------------------------ reading

        static JsonDocument Parse(string json)
        {
            try
            {
                return JsonDocument.Parse(json, readOptions);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static void ReadObject(JsonElement element, object target, int depth)
        {
            FieldInfo[] fields = FieldsOf(target.GetType());
            foreach (JsonProperty property in element.EnumerateObject())
            {
                FieldInfo field = Find(fields, property.Name);
                if (field == null) continue;
                Kind kind = Classify(field.FieldType);
                if (kind == Kind.Object && depth >= MaxDepth) continue;
                object current = field.GetValue(target);
                if (TryRead(property.Value, field.FieldType, kind, current, depth, out object value))
                    field.SetValue(target, value);
            }
            if (target is ISerializationCallbackReceiver receiver) receiver.OnAfterDeserialize();
        }

        static FieldInfo Find(FieldInfo[] fields, string name)
        {
            foreach (FieldInfo f in fields)
                if (f.Name == name) return f;
            return null;
        }

        static bool TryRead(JsonElement e, Type type, Kind kind, object current, int depth, out object value)
        {
            value = null;
            switch (kind)
            {
                case Kind.Bool:
                    if (e.ValueKind == JsonValueKind.True) { value = true; return true; }
                    if (e.ValueKind == JsonValueKind.False) { value = false; return true; }
                    if (e.ValueKind == JsonValueKind.Number) { value = e.GetDouble() != 0; return true; }
                    if (e.ValueKind == JsonValueKind.String && bool.TryParse(e.GetString(), out bool b)) { value = b; return true; }
                    return false;
                case Kind.Integer:
                case Kind.Char:
                case Kind.Enum:
                    return TryReadInteger(e, type, kind, out value);
                case Kind.Float:
                    if (TryReadDouble(e, out double fd)) { value = (float)fd; return true; }
                    return false;
                case Kind.Double:
                    if (TryReadDouble(e, out double dd)) { value = dd; return true; }
                    return false;
                case Kind.String:
                    switch (e.ValueKind)
                    {
                        case JsonValueKind.String: value = e.GetString(); return true;
                        case JsonValueKind.Null: value = string.Empty; return true;
                        case JsonValueKind.Number:
                        case JsonValueKind.True:
                        case JsonValueKind.False: value = e.GetRawText(); return true;
                        default: return false;
                    }
                case Kind.Object:
                    {
                        object target = current ?? NewInstance(type);
                        if (e.ValueKind == JsonValueKind.Object) ReadObject(e, target, depth + 1);
                        else if (e.ValueKind != JsonValueKind.Null) return false;
                        value = target;
                        return true;
                    }
                case Kind.EngineRef:
                    return false; // object references cannot be resolved from here: the field keeps its value
                case Kind.Array:
                case Kind.List:
                    {
                        Type elementType = ElementType(type);
                        Kind elementKind = ClassifyElement(elementType);
                        var items = new List<object>();
                        if (e.ValueKind == JsonValueKind.Array)
                        {
                            foreach (JsonElement item in e.EnumerateArray())
                            {
                                if (elementKind == Kind.Object && depth + 1 >= MaxDepth) break;
                                if (TryRead(item, elementType, elementKind, null, depth + 1, out object read)) items.Add(read);
                                else items.Add(DefaultOf(elementType, elementKind));
                            }
                        }
                        else if (e.ValueKind != JsonValueKind.Null) return false;

                        if (kind == Kind.Array)
                        {
                            Array array = Array.CreateInstance(elementType, items.Count);
                            for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                            value = array;
                        }
                        else
                        {
                            var list = (IList)Activator.CreateInstance(type);
                            foreach (object item in items) list.Add(item);
                            value = list;
                        }
                        return true;
                    }
            }
            return false;
        }

        static bool TryReadDouble(JsonElement e, out double d)
        {
            d = 0;
            if (e.ValueKind == JsonValueKind.Number) return e.TryGetDouble(out d);
            if (e.ValueKind == JsonValueKind.String)
            {
                string s = e.GetString();
                if (s == "NaN") { d = double.NaN; return true; }
                if (s == "Infinity") { d = double.PositiveInfinity; return true; }
                if (s == "-Infinity") { d = double.NegativeInfinity; return true; }
                return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
            }
            return false;
        }

        static bool TryReadInteger(JsonElement e, Type type, Kind kind, out object value)
        {
            value = null;
            Type numeric = kind == Kind.Enum ? Enum.GetUnderlyingType(type) : kind == Kind.Char ? typeof(ushort) : type;
            object number;
            if (e.ValueKind == JsonValueKind.Number)
            {
                if (numeric == typeof(ulong))
                {
                    if (e.TryGetUInt64(out ulong u)) number = u;
                    else if (e.TryGetDouble(out double du)) number = (ulong)du;
                    else return false;
                }
                else if (e.TryGetInt64(out long l)) number = l;
                else if (e.TryGetDouble(out double dl)) number = (long)dl;
                else return false;
            }
            else if (e.ValueKind == JsonValueKind.String && long.TryParse(e.GetString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out long ls))
                number = ls;
            else if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                number = e.ValueKind == JsonValueKind.True ? 1L : 0L;
            else
                return false;

            object converted = number is ulong un ? ConvertUnchecked(un, numeric) : ConvertUnchecked((long)number, numeric);
            if (kind == Kind.Enum) value = Enum.ToObject(type, converted);
            else if (kind == Kind.Char) value = (char)(ushort)converted;
            else value = converted;
            return true;
        }

        static object ConvertUnchecked(long v, Type t)
        {
            unchecked
            {
                if (t == typeof(int)) return (int)v;
                if (t == typeof(long)) return v;
                if (t == typeof(short)) return (short)v;
                if (t == typeof(byte)) return (byte)v;
                if (t == typeof(sbyte)) return (sbyte)v;
                if (t == typeof(ushort)) return (ushort)v;
                if (t == typeof(uint)) return (uint)v;
                if (t == typeof(ulong)) return (ulong)v;
            }
            return v;
        }

        static object ConvertUnchecked(ulong v, Type t) => unchecked(ConvertUnchecked((long)v, t));

        static object DefaultOf(Type type, Kind kind)
        {
            if (kind == Kind.Object) return NewInstance(type);
            if (kind == Kind.String) return string.Empty;
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        // ------------------------------------------------------------------ reflection

        static FieldInfo[] FieldsOf(Type type) => fieldCache.GetOrAdd(type, CollectFields);

        static FieldInfo[] CollectFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                // The engine's own classes (Object, Component, MonoBehaviour, ScriptableObject...) hold no
                // serialized data of the game's; the engine's value types (Vector3, Color...) do.
                if (IsEngineOwn(t) && IsEngineObjectType(t)) break;
                chain.Add(t);
            }
            chain.Reverse();

            var result = new List<FieldInfo>();
            var names = new HashSet<string>();
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (Classify(f.FieldType) == Kind.Unsupported) continue;
                    if (!names.Add(f.Name)) continue;
                    result.Add(f);
                }
            }
            return result.ToArray();
        }

        static Kind Classify(Type type) => kindCache.GetOrAdd(type, ClassifyUncached);

        static Kind ClassifyUncached(Type type)
        {
            Kind kind = ClassifyElement(type);
            if (kind != Kind.Unsupported) return kind;
            if (type.IsArray && type.GetArrayRank() == 1)
                return IsCollection(type.GetElementType()) ? Kind.Unsupported
                    : ClassifyElement(type.GetElementType()) == Kind.Unsupported ? Kind.Unsupported : Kind.Array;
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                return IsCollection(element) || ClassifyElement(element) == Kind.Unsupported ? Kind.Unsupported : Kind.List;
            }
            return Kind.Unsupported;
        }

        static bool IsCollection(Type t) => t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));

        static Type ElementType(Type collection) => collection.IsArray ? collection.GetElementType() : collection.GetGenericArguments()[0];

        /// <summary>Kind of a single (non-collection) value.</summary>
        static Kind ClassifyElement(Type type)
        {
            if (type == typeof(bool)) return Kind.Bool;
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte) ||
                type == typeof(sbyte) || type == typeof(ushort) || type == typeof(uint) || type == typeof(ulong)) return Kind.Integer;
            if (type == typeof(char)) return Kind.Char;
            if (type == typeof(float)) return Kind.Float;
            if (type == typeof(double)) return Kind.Double;
            if (type == typeof(string)) return Kind.String;
            if (type.IsEnum) return Kind.Enum;
            if (IsEngineObjectType(type)) return Kind.EngineRef;
            if (type.IsPrimitive || type.IsPointer || type.IsInterface || type.IsAbstract || type.IsArray) return Kind.Unsupported;
            if (type.IsGenericType || type.ContainsGenericParameters) return Kind.Unsupported;
            // The runtime's own types (DateTime, decimal, Guid...) are not serialized, as in Unity.
            if (type.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(type)) return Kind.Unsupported;
            bool engineStruct = type.IsValueType && IsEngineOwn(type);
            if (engineStruct || type.IsDefined(typeof(SerializableAttribute), false)) return Kind.Object;
            return Kind.Unsupported;
        }

        /// <summary>A type of the engine itself (not one of the game's).</summary>
        static bool IsEngineOwn(Type t) =>
            t.Assembly == typeof(JsonUtility).Assembly && t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);

        /// <summary>True for UnityEngine.Object and everything derived from it.</summary>
        static bool IsEngineObjectType(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.FullName == "UnityEngine.Object" && t.Assembly == typeof(JsonUtility).Assembly) return true;
            return false;
        }

        static int InstanceIdOf(object engineObject)
        {
            if (engineObject == null) return 0;
            MethodInfo getId = engineObject.GetType().GetMethod("GetInstanceID", BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
            return getId != null ? (int)getId.Invoke(engineObject, null) : 0;
        }

        static object NewInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
