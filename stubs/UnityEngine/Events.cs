// Stand-in for Unity's UnityEngine.Events: persistent listeners (the scene's, as set in the Inspector)
// run first and survive RemoveAllListeners, which removes only the listeners added by code.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal class Persistent
        {
            public Object target;
            public string method;
            public object[] args;
        }

        internal List<Persistent> persistent = new List<Persistent>();

        // 场景设置的监听（Inspector）：目标对象上的方法名，可带固定参数
        public void AddPersistentListener(Object target, string method, params object[] args)
        {
            persistent.Add(new Persistent { target = target, method = method, args = args });
        }

        protected void InvokePersistent(object dynamicArg, bool hasArg)
        {
            foreach (Persistent p in persistent.ToArray())
            {
                object[] args = p.args.Length > 0 ? p.args : hasArg ? new object[] { dynamicArg } : new object[0];
                MethodInfo m = null;
                for (Type t = p.target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == p.method && candidate.GetParameters().Length == args.Length)
                        {
                            m = candidate;
                        }
                    }
                    if (m == null && args.Length == 1)
                    {
                        MethodInfo none = t.GetMethod(p.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                        if (none != null)
                        {
                            m = none;
                            args = new object[0];
                        }
                    }
                }
                if (m == null)
                {
                    throw new MissingMethodException(p.target.GetType().Name, p.method);
                }
                try
                {
                    m.Invoke(p.target, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        internal UnityEventBase CloneRemapped(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.persistent = new List<Persistent>();
            foreach (Persistent p in persistent)
            {
                Object target = map.TryGetValue(p.target, out object mapped) ? (Object)mapped : p.target;
                copy.persistent.Add(new Persistent { target = target, method = p.method, args = p.args });
            }
            copy.ClearRuntime();
            return copy;
        }

        internal abstract void ClearRuntime();
    }

    public class UnityEvent : UnityEventBase
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction call in listeners.ToArray())
            {
                call();
            }
        }

        internal override void ClearRuntime()
        {
            listeners = new List<UnityAction>();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            listeners.Remove(call);
        }

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> call in listeners.ToArray())
            {
                call(arg0);
            }
        }

        internal override void ClearRuntime()
        {
            listeners = new List<UnityAction<T0>>();
        }
    }
}
