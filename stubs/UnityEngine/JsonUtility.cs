// Stand-in for Unity's engine: JsonUtility and ISerializationCallbackReceiver. The work is handed to
// Newtonsoft.Json; the contract resolver below applies Unity's serialization rules.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityContractResolver(),
            // A field read from JSON replaces the value the constructor gave it.
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            // Strings stay strings, even when they look like dates.
            DateParseHandling = DateParseHandling.None
        };

        /// <summary>Unity stops filling null object fields this deep.</summary>
        private const int MaxDepth = 10;

        /// <summary>How many objects deep the current ToJson is.</summary>
        [ThreadStatic] private static int depth;

        /// <summary>Only the fields that Unity serializes; enums as numbers.</summary>
        public static string ToJson(object obj)
        {
            depth = 0;
            return obj == null ? "" : JsonConvert.SerializeObject(obj, Settings);
        }

        /// <summary>A new object made with its parameterless constructor, then the fields the JSON holds.</summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, Settings);

        /// <summary>
        /// Unity's rules: the fields of the object and its base classes that are public or carry
        /// [SerializeField] (not static, readonly or [NonSerialized]), when their type is a primitive,
        /// string, enum, a [Serializable] class or struct of the game or engine, or an array or List
        /// of those. No properties, no dictionaries. A null string, list or object field is written
        /// empty, as Unity writes it.
        /// </summary>
        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                if (IsPlain(objectType) || ElementType(objectType) != null)
                    return base.CreateContract(objectType);

                // Every other type is an object of fields, dictionaries included.
                JsonObjectContract contract = CreateObjectContract(objectType);
                contract.DefaultCreator = () => NewInstance(objectType);
                contract.DefaultCreatorNonPublic = false;
                contract.OnSerializingCallbacks.Add((o, c) => depth++);
                contract.OnSerializedCallbacks.Add((o, c) => depth--);
                if (typeof(ISerializationCallbackReceiver).IsAssignableFrom(objectType))
                {
                    contract.OnSerializingCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnBeforeSerialize());
                    contract.OnDeserializedCallbacks.Add((o, c) => ((ISerializationCallbackReceiver)o).OnAfterDeserialize());
                }
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var levels = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    levels.Insert(0, t);

                var members = new List<MemberInfo>();
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (Type level in levels)
                {
                    foreach (FieldInfo field in level.GetFields(flags))
                    {
                        bool marked = !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute))
                            && (field.IsPublic || field.IsDefined(typeof(SerializeField)));
                        if (marked && IsSerializableFieldType(field.FieldType))
                            members.Add(field);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                property.ValueProvider = new EmptyForNull(property.ValueProvider, ((FieldInfo)member).FieldType);
                return property;
            }

            private static bool IsPlain(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string);

            /// <summary>The element type of an array or List, else null.</summary>
            private static Type ElementType(Type t)
            {
                if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
                return null;
            }

            private static bool IsSerializableFieldType(Type t)
            {
                if (IsPlain(t)) return true;
                Type element = ElementType(t);
                if (element != null) return ElementType(element) == null && IsSerializableFieldType(element);
                // The .NET library's own types (DateTime, Dictionary...) are not serialized.
                return !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
                    && !t.ContainsGenericParameters && t.IsDefined(typeof(SerializableAttribute), false)
                    && !(t.Namespace ?? "").StartsWith("System");
            }

            private static object NewInstance(Type t)
            {
                if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    return Activator.CreateInstance(t, true);
                return RuntimeHelpers.GetUninitializedObject(t);
            }

            private sealed class EmptyForNull : IValueProvider
            {
                private readonly IValueProvider inner;
                private readonly Type type;

                public EmptyForNull(IValueProvider inner, Type type) { this.inner = inner; this.type = type; }

                public void SetValue(object target, object value) => inner.SetValue(target, value);

                public object GetValue(object target)
                {
                    object value = inner.GetValue(target);
                    if (value != null || type.IsValueType) return value;
                    if (type == typeof(string)) return "";
                    Type element = ElementType(type);
                    if (element != null) return type.IsArray ? Array.CreateInstance(element, 0) : Activator.CreateInstance(type);
                    return depth < MaxDepth ? NewInstance(type) : null;
                }
            }
        }
    }
}
