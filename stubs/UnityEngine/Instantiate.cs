// Part of the Unity stand-in (not a Unity API): Object.Instantiate's copier. A GameObject tree is
// copied with every component field (auto-property backing fields included): references to Objects
// inside the copied tree point at the copies, other Objects (assets) are shared, arrays, lists and
// [Serializable] classes of the game are copied; [NonSerialized] fields are not copied (the copy keeps
// its own initial value), as in Unity. Other assets are copied field by field.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, bool> structsWithRefs = new Dictionary<Type, bool>();

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (ReferenceEquals(src, null))
            {
                Object copy = original.ShallowCopy();
                copy.destroyed = false;
                Engine.Register(copy);
                CopyFields(original, copy, typeof(Object), map);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, StopType(from), map);
            root.name = src.name + "(Clone)";
            Transform st = src.transform, rt = root.transform;
            if (!ReferenceEquals(parent, null))
                rt.SetParentRaw(parent);
            else { rt.localPosition = st.position; rt.localRotation = st.rotation; }
            if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
            Engine.SetInScene(root, ReferenceEquals(parent, null) || parent.gameObject.inScene);
            return (Object)map[original];
        }

        /// <summary>Makes the copies of the objects and components of a tree, not yet in any scene.</summary>
        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, false, src.transform is RectTransform);
            dst.SetActiveRaw(src.activeSelf);
            dst.layer = src.layer;
            dst.tag = src.tag;
            map[src] = dst;
            foreach (Component c in src.components)
            {
                Component d = c is Transform ? dst.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) { d.gameObject = dst; dst.components.Add(d); }
                if (c is Behaviour b) ((Behaviour)d).enabledFlag = b.enabledFlag;
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CopyTree(child.gameObject, map, pairs);
                cc.transform.parentTr = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static Type StopType(Component c)
        {
            if (c is MonoBehaviour) return typeof(MonoBehaviour);
            if (c is Transform) return typeof(Transform);
            return c is Behaviour ? typeof(Behaviour) : typeof(Component);
        }

        /// <summary>Copies the fields of the classes between the object's type and stop (exclusive), [NonSerialized] ones excepted.</summary>
        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            if (from is Transform ft) ((Transform)to).CopyLocal(ft);
            for (Type t = from.GetType(); t != null && t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Delegate d) return Remap(d, map);
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                Type et = t.GetElementType();
                if (a.Rank == 1 && !(et.IsPrimitive || et.IsEnum || et == typeof(string)))
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return map[v] = copy;
            }
            if (t.IsGenericType)
            {
                Type g = t.GetGenericTypeDefinition();
                if (g == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(t);
                    map[v] = list;
                    foreach (object x in (IList)v) list.Add(CopyValue(x, map));
                    return list;
                }
                // A dictionary or hash set becomes a new collection holding the same entries,
                // which are not copied themselves; Unity serializes neither type, so in its copies
                // such fields keep their initial values.
                if (g == typeof(Dictionary<,>) || g == typeof(HashSet<>))
                    return map[v] = Activator.CreateInstance(t, v);
            }
            if (t.IsValueType)
            {
                if (!HasRefs(t)) return v;
                object box = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, box, null, map);
                return box;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, null, map);
                return copy;
            }
            return v;
        }

        static bool HasRefs(Type t)
        {
            if (structsWithRefs.TryGetValue(t, out bool r)) return r;
            structsWithRefs[t] = false;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.FieldType.IsValueType || (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum && HasRefs(f.FieldType))) r = true;
            return structsWithRefs[t] = r;
        }

        static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate p = part;
                if (part.Target != null && map.TryGetValue(part.Target, out object target))
                    p = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
