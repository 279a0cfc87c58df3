// Stand-in for the Unity engine (Unity is the host and cannot run here): the scene data that scenes and prefabs would hold.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Fills each empty serialized Object field as the scene would have: the scene's one instance of a project
    // component type, else a blank placeholder object named after the field (templates for "...Prefab" fields).
    internal static class SceneFill
    {
        // Fields a scene build left empty on purpose (Host.SetField with null): the scene holds nothing there.
        internal static readonly ConditionalWeakTable<Component, HashSet<string>> keptEmpty = new ConditionalWeakTable<Component, HashSet<string>>();

        internal static void Fill(Component component)
        {
            keptEmpty.TryGetValue(component, out HashSet<string> empty);
            foreach (FieldInfo f in Serialization.Fields(component.GetType()))
            {
                if (empty != null && empty.Contains(f.Name))
                {
                    continue;
                }
                if (typeof(Object).IsAssignableFrom(f.FieldType) && Object.IsNull((Object)f.GetValue(component)))
                {
                    Object value = Value(component, f.Name, f.FieldType);
                    if (value != null)
                    {
                        f.SetValue(component, value);
                    }
                }
                else if (f.GetValue(component) == null)
                {
                    // Unity never leaves a serialized string, array, list or [Serializable] class empty.
                    f.SetValue(component, Plain(f.FieldType));
                }
            }
        }

        private static object Plain(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            bool list = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>);
            return list || (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type))
                ? Serialization.Create(type) : null;
        }

        private static Object Value(Component component, string name, Type type)
        {
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Texture2D) || type.FullName == "UnityEngine.Video.VideoClip")
            {
                Object asset = (Object)Activator.CreateInstance(type, true);
                if (asset is Texture2D texture)
                {
                    texture.textureWidth = 1;
                    texture.textureHeight = 1;
                }
                asset.name = name;
                return asset;
            }
            bool isComponent = typeof(Component).IsAssignableFrom(type);
            if (!isComponent && type != typeof(GameObject))
            {
                return null;
            }
            bool prefab = name.Contains("Prefab");
            if (isComponent && !prefab && type.Assembly != typeof(Object).Assembly)
            {
                Component existing = Engine.AllRoots().SelectMany(Engine.Hierarchy).SelectMany(g => g.components)
                    .FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
                if (existing != null)
                {
                    return existing;
                }
            }
            if (isComponent && type.IsAbstract)
            {
                return null;
            }
            GameObject placeholder = Engine.Placeholder(name, prefab ? null : component.transform);
            if (type == typeof(GameObject))
            {
                return placeholder;
            }
            return placeholder.GetComponent(type);
        }
    }
}
