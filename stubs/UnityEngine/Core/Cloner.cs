// Stands in for Unity's engine: the serialization rules and the object cloning behind Object.Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Which fields Unity serializes: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.</summary>
    internal static class Serialization
    {
        internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        internal static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            Type t = f.FieldType;
            if (t.IsArray) t = t.GetArrayRank() == 1 ? t.GetElementType() : typeof(void);
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return IsSerializableValue(t);
        }

        internal static bool IsSerializableValue(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Fields to carry over, base class first, stopping before stopAt (engine types: every instance field).</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type, Type stopAt)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != stopAt && t != typeof(Object) && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            return chain.SelectMany(t => t.GetFields(flags).Where(f => IsEngineType(t) ? !f.IsLiteral : IsSerializedField(f)));
        }

        /// <summary>As Unity's serializer does on creation: null serialized strings, arrays, lists, events and [Serializable] classes are made.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            if (depth > 7 || IsEngineType(obj.GetType())) return;
            foreach (FieldInfo f in Fields(obj.GetType(), typeof(Component)).Where(f => f.GetValue(obj) == null))
            {
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(obj, "");
                else if (t.IsArray) f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
                {
                    object value = Activator.CreateInstance(t, true);
                    f.SetValue(obj, value);
                    FillDefaults(value, depth + 1);
                }
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, map);
            Func<object, object> remap = o => o is Object u && map.TryGetValue(u, out Object m) ? m : o;
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) ((Component)pair.Value).EngineCopyFrom(c, remap);
            root.m_Name = source.m_Name + "(Clone)";
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                EngineLoop.roots.Remove(root);
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            if (parent == null || worldPositionStays)
            {
                rt.position = source.m_Transform.position;
                rt.eulerAngles = source.m_Transform.eulerAngles;
            }
            if (root.activeInHierarchy) EngineLoop.ActivateTree(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.m_Name, false) { m_Active = source.m_Active };
            map[source] = clone;
            foreach (Component c in source.m_Components.Where(Object.Alive))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.AttachComponent(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                GameObject cc = CloneTree(child.m_GameObject, map);
                EngineLoop.roots.Remove(cc);
                cc.m_Transform.m_Parent = clone.m_Transform;
                clone.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return clone;
        }

        internal static void CopyFields(object source, object target, Type stopAt, Func<object, object> remap, int depth = 0)
        {
            foreach (FieldInfo f in Serialization.Fields(source.GetType(), stopAt))
                f.SetValue(target, CopyValue(f.GetValue(source), remap, depth));
        }

        /// <summary>Copies a field value as Unity's serialization would: Objects remapped, collections and serializable classes deep-copied.</summary>
        internal static object CopyValue(object value, Func<object, object> remap, int depth)
        {
            // A null string, array, list or [Serializable] class value stays null in the clone in
            // this stub. Unity's serializer cannot store such nulls, so under Unity the clone gets
            // an empty or newly made value instead.
            if (value == null) return null;
            if (value is Object) return remap(value);
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10) return value;
            for (Type b = t; b != null; b = b.BaseType)
            {
                if (b.Name != "UnityEventBase") continue;
                MethodInfo clone = b.GetMethod("CloneRemapped", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                return clone != null ? clone.Invoke(value, new object[] { remap }) : value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), remap, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, remap, depth + 1));
                return list;
            }
            if (!Serialization.IsSerializableValue(t) || (t.IsValueType && Serialization.IsEngineType(t))) return value;
            object result = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || t.IsValueType
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(value, result, null, remap, depth + 1);
            return result;
        }
    }
}
