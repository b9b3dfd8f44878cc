// Stand-in for Unity's serializer as a new component meets it: serialized fields left null get their empty value (string "", empty array or list, new [Serializable] object).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static partial class SerializedFields
    {
        internal static bool IsSerialized(FieldInfo f)
            => !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
               && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static void InitFields(object obj, int depth)
        {
            // Nesting stops once depth passes 7 here, while Unity's serializer stops at a depth
            // limit of 10.
            if (depth > 7) return;
            for (Type t = obj.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f) || f.GetValue(obj) != null) continue;
                    object value = EmptyValue(f.FieldType, depth);
                    if (value != null) f.SetValue(obj, value);
                }
        }

        static object EmptyValue(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object value = Activator.CreateInstance(type);
                InitFields(value, depth + 1);
                return value;
            }
            return null;
        }
    }
}
