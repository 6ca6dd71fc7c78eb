// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent(s) whose listeners run for
// real, in the order added. Listeners added at run time are not copied by Instantiate, as in Unity; the persistent
// calls that a scene's inspector wired (EngineStandIn.Placeholders.JoinWiring) are, and run first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        internal List<Delegate> Listeners { get { return listeners ?? (listeners = new List<Delegate>()); } }

        // An inspector's call: a public method of the target by name, with its argument as written (or none).
        [Serializable]
        internal sealed class PersistentCall
        {
            public Object target;
            public string method;
            public string argument;
        }

        internal List<PersistentCall> persistent = new List<PersistentCall>();

        internal void AddPersistent(Object target, string method, string argument)
        {
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument });
        }

        // Runs the persistent calls; a method of one parameter and no written argument gets the event's own, else its
        // default. An exception is logged, as Unity does.
        internal void InvokePersistent(object eventArgument)
        {
            foreach (var call in (persistent ?? new List<PersistentCall>()).ToArray())
            {
                if (call.target == null) continue;
                var m = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == call.method && x.GetParameters().Length <= 1);
                if (m == null)
                {
                    Debug.LogError("The inspector's call " + call.target.GetType().Name + "." + call.method + " finds no such method");
                    continue;
                }
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                    args = new[] { call.argument != null ? Convert.ChangeType(call.argument, ps[0].ParameterType, CultureInfo.InvariantCulture)
                        : eventArgument != null && ps[0].ParameterType.IsInstanceOfType(eventArgument) ? eventArgument
                        : ps[0].HasDefaultValue ? ps[0].DefaultValue : null };
                try
                {
                    m.Invoke(call.target, args);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
        }

        internal void Add(Delegate call) { if (call != null) Listeners.Add(call); }

        internal void Remove(Delegate call) { Listeners.RemoveAll(l => l.Equals(call)); }

        // A listener added or removed while the event runs counts from the next call on.
        internal Delegate[] Snapshot() { return Listeners.ToArray(); }

        public void RemoveAllListeners() { Listeners.Clear(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            InvokePersistent(null);
            foreach (UnityAction call in Snapshot()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (UnityAction<T0> call in Snapshot()) call(arg0);
        }
    }
}
