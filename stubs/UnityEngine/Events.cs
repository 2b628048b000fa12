// Stand-in for the game engine's events (UnityEngine.Events): runtime listeners and the persistent
// calls a scene stores (target, method name, optional fixed argument), which Instantiate copies.
// Written from what the game's scripts call; not the engine's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string methodName;
            public object argument;
        }

        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Host side: a call as a scene stores it; without an argument the event's own argument is passed.</summary>
        public void AddPersistentCall(Object target, string methodName, object argument = null) =>
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

        internal UnityEventBase Copy(Func<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var c in persistentCalls) copy.AddPersistentCall((Object)map(c.target), c.methodName, map(c.argument));
            return copy;
        }

        protected void InvokePersistent(object[] eventArgs)
        {
            foreach (var call in persistentCalls.ToList())
            {
                if (call.target == null) continue;
                var args = call.argument != null ? new[] { call.argument } : eventArgs;
                var method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == call.methodName && m.GetParameters().Length == args.Length);
                if (method == null) { Debug.LogError($"no {call.methodName} on {call.target.GetType().Name}"); continue; }
                method.Invoke(call.target, args);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var l in listeners.ToList()) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var l in listeners.ToList()) l(arg0);
        }
    }
}
