// The engine stand-in's messages: Awake, OnEnable, OnDisable, OnDestroy and the rest, called the way Unity
// calls them (by name, private methods too, the most derived one found), with exceptions logged, not thrown.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace EngineStandIn
{
    internal static class Lifecycle
    {
        static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            var key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo m;
            if (cache.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArgument ? 1 : 0) && !x.IsGenericMethod);
                if (m != null) break;
            }
            cache[key] = m;
            return m;
        }

        // Calls the named method; with no such method, nothing happens. Returns what the method returned.
        internal static object Call(Component target, string name, object argument)
        {
            var m = (argument != null ? Find(target.GetType(), name, true) : null) ?? Find(target.GetType(), name, false)
                    ?? Find(target.GetType(), name, true);
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { argument } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Added(Component c)
        {
            if (!(c is Behaviour)) return;
            if (Host.InBatch) Host.DeferAwake(c);
            else if (c.gameObject.activeInHierarchy) Activate(c);
        }

        // Awake once, then OnEnable if enabled, and Start before the next Update.
        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed) return;
            // Awake runs here without a check that the GameObject is active in the hierarchy, so
            // enabling a behaviour on an inactive object through EnabledChanged wakes it. Unity
            // waits until the object becomes active.
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable", null);
                Host.ScheduleStart(b);
            }
        }

        static void Deactivate(Behaviour b)
        {
            if (b.awoken && b.enabled) Call(b, "OnDisable", null);
            (b as MonoBehaviour)?.StopAllCoroutines();
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (!enabled)
            {
                // OnDisable is called for any awoken behaviour, even when its GameObject is
                // inactive in the hierarchy. Unity calls it only on a behaviour that was both
                // enabled and active.
                if (b.awoken) Call(b, "OnDisable", null);
            }
            else Activate(b);
        }

        // The GameObject's activeInHierarchy changed: walk the subtree that follows it.
        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (nowActive && Host.InBatch)
            {
                foreach (var c in go.components.ToArray()) Host.DeferAwake(c);
            }
            else
            {
                foreach (var c in go.components.OfType<Behaviour>().ToArray())
                {
                    if (c.destroyed) continue;
                    if (nowActive) Activate(c);
                    else Deactivate(c);
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf && !child.destroyed) HierarchyActiveChanged(child.gameObject, nowActive);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            var b = c as Behaviour;
            if (b != null)
            {
                if (b.gameObject.activeInHierarchy) Deactivate(b);
                if (b.awoken) Call(b, "OnDestroy", null);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
            Host.Unregister(c);
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                if (active) Deactivate(b);
                if (b.awoken) Call(b, "OnDestroy", null);
            }
            foreach (var c in go.components)
            {
                c.destroyed = true;
                Host.Unregister(c);
            }
            go.destroyed = true;
            Host.Unregister(go);
            var parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
        }
    }
}
