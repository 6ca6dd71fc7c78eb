// Instantiate for the engine stand-in: copies a GameObject tree and its components as Unity does. Each copy is
// a new instance (its field initializers run) that gets the original's serialized fields; references to objects
// inside the copied tree point at their copies, and lists, arrays and [Serializable] values are copied deep.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace EngineStandIn
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly Stubs = typeof(Host).Assembly;

        internal static UnityEngine.Object Clone(UnityEngine.Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var sourceGo = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceGo == null)
            {
                // A non-GameObject object is copied here with MemberwiseClone. Every field,
                // non-serialized ones too, keeps its value, lists and arrays stay shared with the
                // original, and no constructor or field initializer runs. Unity instead builds a
                // new instance and copies only the serialized fields, deep.
                var copy = (UnityEngine.Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            GameObject root = null;
            Host.Batch(() =>
            {
                root = CopyTree(sourceGo, map);
                root.name = sourceGo.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, worldSpace && position == null);
                if (position != null)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
            });
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            var go = new GameObject(source.name);
            go.placeholder = source.placeholder;
            go.tag = source.tag;
            go.layer = source.layer;
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            var st = (RectTransform)source.transform;
            var t = (RectTransform)go.transform;
            map[st] = t;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            t.anchorMin = st.anchorMin;
            t.anchorMax = st.anchorMax;
            t.pivot = st.pivot;
            t.sizeDelta = st.sizeDelta;
            foreach (var c in source.components.Skip(1).Where(c => !c.destroyed).ToArray())
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                Host.Register(copy);
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledQuietly(b.enabled);
                Lifecycle.Added(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children.Where(c => !c.destroyed).ToArray())
                CopyTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static void CopyFields(object source, object target, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth = 0)
        {
            for (var t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == Stubs;
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (stub ? f.IsNotSerialized : !Placeholders.IsSerialized(f)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
                }
            }
        }

        static object CopyValue(object value, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            if (value == null) return null;
            if (value is UnityEngine.Object o)
            {
                UnityEngine.Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || depth > 8) return value;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            // Struct values reach the final return unchanged, so a list or [Serializable] object
            // held inside a struct field stays shared with the original. Unity's copy of a
            // serialized struct holds its own copies.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }
    }
}
