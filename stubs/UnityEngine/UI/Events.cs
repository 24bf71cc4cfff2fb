// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners and
// persistent (editor-wired) calls, which are copied with their object by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// UnityEvent keeps runtime listeners in a list that is not serialized and persistent calls in
    /// a serialized list. Invoke runs the persistent calls first, finding each method by name and
    /// argument count through reflection. Then it runs the runtime listeners over a copy of their
    /// list.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> _calls;
        List<Delegate> L => _calls ??= new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) L.Add(d); }
        protected void Remove(Delegate d) => L.RemoveAll(x => x.Equals(d));
        public void RemoveAllListeners() => L.Clear();
        protected Delegate[] Calls() => L.ToArray();

        [Serializable] public class PersistentCall { public Object target; public string method; public string argument; }
        [SerializeField] List<PersistentCall> _persistent = new List<PersistentCall>();

        // What the editor's event list holds: a call of a method by name on an object, with the event's
        // arguments or with one fixed argument.
        public void AddPersistentListener(Object target, string method, string argument = null) =>
            _persistent.Add(new PersistentCall { target = target, method = method, argument = argument });

        protected void InvokePersistent(params object[] args)
        {
            foreach (var p in _persistent.ToArray())
            {
                if (p.target == null) continue;
                var a = p.argument != null ? new object[] { p.argument } : args;
                var m = Array.Find(p.target.GetType().GetMethods(), x => x.Name == p.method && x.GetParameters().Length == a.Length);
                if (m == null) continue;
                var ps = m.GetParameters();
                if (p.argument != null) a = new[] { ps[0].ParameterType.IsEnum ? Enum.Parse(ps[0].ParameterType, p.argument) : Convert.ChangeType(p.argument, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture) };
                m.Invoke(p.target, a);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction c in Calls()) c(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { InvokePersistent(a); foreach (UnityAction<T0> c in Calls()) c(a); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a, T1 b) { InvokePersistent(a, b); foreach (UnityAction<T0, T1> c in Calls()) c(a, b); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 a, T1 b, T2 c) { InvokePersistent(a, b, c); foreach (UnityAction<T0, T1, T2> f in Calls()) f(a, b, c); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2, T3> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2, T3> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2, T3> call) => Remove(call);
        public void Invoke(T0 a, T1 b, T2 c, T3 d) { InvokePersistent(a, b, c, d); foreach (UnityAction<T0, T1, T2, T3> f in Calls()) f(a, b, c, d); }
    }
}
