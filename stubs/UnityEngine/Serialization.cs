// Stand-in for the Unity engine (Unity is the host and cannot run here): Unity's serialization rules (which fields, copies).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> copied = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly Type[] core = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform), typeof(EventSystems.UIBehaviour) };

        // Public or [SerializeField] instance fields of a serializable type, base class fields first.
        internal static FieldInfo[] Fields(Type type)
        {
            return fields.GetOrAdd(type, t =>
            {
                List<Type> chain = new List<Type>();
                for (Type c = t; c != null && c != typeof(object); c = c.BaseType)
                {
                    chain.Insert(0, c);
                }
                return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType))
                    .ToArray();
            });
        }

        // The fields Instantiate copies: the serialized ones, and all the state of the engine's own components
        // (Unity copies a built-in component whole).
        private static FieldInfo[] CopiedFields(Type type)
        {
            return copied.GetOrAdd(type, t =>
            {
                List<FieldInfo> all = Fields(t).ToList();
                for (Type c = t; c != null && !core.Contains(c); c = c.BaseType)
                {
                    if (c.Assembly == typeof(Object).Assembly)
                    {
                        all.AddRange(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .Where(f => !f.IsInitOnly && !f.IsNotSerialized && !all.Contains(f)));
                    }
                }
                return all.ToArray();
            });
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }
            return IsSerializableClass(t);
        }

        // A [Serializable] class or struct of the project (not a .NET collection, delegate or the like).
        internal static bool IsSerializableClass(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsPrimitive && !t.IsEnum
                && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        // Element type of T[] or List<T>; null for anything else.
        internal static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        internal static object Create(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static IList NewCollection(Type t, int count)
        {
            Type element = ElementType(t);
            return t.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(t);
        }

        // Instantiate: copies the serialized fields, pointing references into the copied hierarchy at the copies.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in from is Component ? CopiedFields(from.GetType()) : Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth, f.GetValue(to)));
            }
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, object current)
        {
            // A null list, array or [Serializable] class field stays null in the copy. Unity's
            // serializer cannot keep null there, so its copy gets an empty collection or a new
            // instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (type.IsValueType || value is string)
            {
                return value;
            }
            Type element = ElementType(type);
            if (element != null)
            {
                IList source = (IList)value;
                IList copy = NewCollection(type, source.Count);
                for (int i = 0; i < source.Count; i++)
                {
                    object item = CopyValue(source[i], element, map, depth + 1, null);
                    if (type.IsArray)
                    {
                        copy[i] = item;
                    }
                    else
                    {
                        copy.Add(item);
                    }
                }
                return copy;
            }
            if (depth < 10 && IsSerializableClass(value.GetType()))
            {
                object copy = Create(value.GetType());
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return current;
        }
    }
}
