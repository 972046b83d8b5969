// Stand-in for Unity's Object.Instantiate, written for this project. Plain stand-in, not Unity's code.
// A GameObject is cloned with its children and components. Fields are copied as Unity's serializer would:
// for the game's own scripts the public and [SerializeField] fields, for the engine stand-in's components all
// their fields (listeners aimed at the original's parts are re-aimed). References to objects inside the original's hierarchy are pointed at the clone's counterparts,
// also inside lists and arrays; lists, arrays and [Serializable] classes are copied, not shared.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (srcRoot == null)
            {
                // An asset (ScriptableObject, TextAsset, ...): a memberwise copy.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root = Build(srcRoot, map, pairs);
            root.name = srcRoot.name + "(Clone)";
            foreach (var (src, dst) in pairs) CopyFields(src, dst, map);

            Transform rt = root.transform;
            rt.localPosition = srcRoot.transform.position;
            rt.localRotation = srcRoot.transform.rotation;
            if (root.activeInHierarchy) Lifecycle.Activate(root);
            return (Object)map[original];
        }

        /// <summary>Creates the clone's objects and components (no lifecycle yet), filling the map.</summary>
        static GameObject Build(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, src.transform is RectTransform, src.activeSelf) { tag = src.tag, layer = src.layer };
            map[src] = dst;
            dst.transform.CopyLocal(src.transform);
            map[src.transform] = dst.transform;
            pairs.Add((src.transform, dst.transform));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = Build(child.gameObject, map, pairs);
                cc.transform.parentT = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                // The object model's own bookkeeping (Object, Component, Behaviour, MonoBehaviour, Transform) is
                // not copied; Behaviour.enabled is copied by hand.
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform))
                    continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
                    bool engine = t.Assembly == engineAssembly;
                    if (engine || !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                object v = CopyValue(f.GetValue(src), map);
                if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
            }
        }

        /// <summary>A field's value for the clone, or Skip when Unity would not serialize it.</summary>
        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (t.IsValueType) return v;
            if (v is Delegate d)
            {
                // A listener aimed at a part of the original is aimed at the clone's part; others are shared.
                if (d.GetInvocationList().Length == 1 && d.Target is Object target && map.TryGetValue(target, out object to))
                    return Delegate.CreateDelegate(t, to, d.Method);
                return d;
            }
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map); copy.SetValue(ReferenceEquals(e, Skip) ? null : e, i); }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map); if (!ReferenceEquals(c, Skip)) copy.Add(c); }
                return copy;
            }
            string ns = t.Namespace ?? "";
            bool serializable = t.IsDefined(typeof(SerializableAttribute), false) && !ns.StartsWith("System")
                || t.Assembly == engineAssembly && ns.StartsWith("UnityEngine");
            if (!serializable) return Skip;
            if (map.TryGetValue(v, out object done)) return done;
            object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = clone;
            CopyFields(v, clone, map);
            return clone;
        }
    }
}
