// Stand-in for the Unity engine: the serializer behind Instantiate, AddComponent and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Public fields and [SerializeField] private ones, of the types Unity serializes, up the class chain.
        /// </summary>
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(InstanceFields))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), false) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && IsSerializable(field.FieldType))
                    {
                        fields.Add(field);
                    }
                }
            }
            return fields;
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsElement(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return type.GetGenericTypeDefinition() == typeof(List<>) && IsElement(type.GetGenericArguments()[0]);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type) && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }

        private static bool IsElement(Type type)
        {
            return !type.IsArray && !type.IsGenericType && IsSerializable(type);
        }

        private static object Create(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(type, true);
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        /// <summary>
        /// Leaves no serialized string, list, array or [Serializable] class field null, as Unity's serializer does.
        /// </summary>
        internal static void FillDefaults(object target, int depth)
        {
            foreach (FieldInfo field in SerializedFields(target.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(target) != null || typeof(Object).IsAssignableFrom(type) || type.IsValueType)
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    field.SetValue(target, string.Empty);
                }
                else if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType)
                {
                    field.SetValue(target, Activator.CreateInstance(type));
                }
                else if (depth < 7)
                {
                    object value = Create(type);
                    FillDefaults(value, depth + 1);
                    field.SetValue(target, value);
                }
            }
        }

        internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            Component component = original as Component;
            GameObject source = component != null ? component.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<Component[]> copied = new List<Component[]>();
            GameObject copy = CloneNode(source, null, map, copied);
            copy.name = source.name + "(Clone)";
            foreach (Component[] pair in copied)
            {
                CopyFields(pair[0], pair[1], map, 0);
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            copy.SetActive(source.activeSelf);
            return component != null ? map[component] : copy;
        }

        private static GameObject CloneNode(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component[]> copied)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
            copy.active = parent != null && source.active;
            copy.tag = source.tag;
            Transform from = source.transform;
            Transform to = copy.transform;
            to.localPositionValue = from.localPositionValue;
            to.localRotationValue = from.localRotationValue;
            to.localScaleValue = from.localScaleValue;
            if (from is RectTransform)
            {
                ((RectTransform)to).anchoredPosition = ((RectTransform)from).anchoredPosition;
                ((RectTransform)to).sizeDelta = ((RectTransform)from).sizeDelta;
            }
            if (parent != null)
            {
                to.parentTransform = parent;
                parent.children.Add(to);
            }
            map[source] = copy;
            map[from] = to;
            foreach (Component component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component item = (Component)Create(component.GetType());
                copy.Attach(item);
                map[component] = item;
                copied.Add(new Component[] { component, item });
            }
            foreach (Transform child in from.children)
            {
                CloneNode(child.gameObject, to, map, copied);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            Object reference = value as Object;
            if ((object)reference != null)
            {
                Object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : reference;
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string)
            {
                return value;
            }
            if (type.IsArray)
            {
                Array array = (Array)value;
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    result.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return result;
            }
            if (value is IList)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth));
                }
                return list;
            }
            // Past depth 7 a nested class copies as null, a shallower limit than Unity's depth of
            // 10.
            if (depth >= 7)
            {
                return null;
            }
            object copy = Create(type);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }

        /// <summary>
        /// Json.NET set up as Unity's JsonUtility: serialized fields only, no properties, and
        /// classes without a parameterless constructor built without one.
        /// </summary>
        internal sealed class JsonFields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return SerializedFields(objectType).ConvertAll(field => (MemberInfo)field);
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => Create(objectType);
                contract.DefaultCreatorNonPublic = false;
                return contract;
            }
        }
    }

    public static class JsonUtility
    {
        private static JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new Cloner.JsonFields(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            // Unity rejects MonoBehaviour types here and points to FromJsonOverwrite, but this
            // stub builds them like any other class.
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
