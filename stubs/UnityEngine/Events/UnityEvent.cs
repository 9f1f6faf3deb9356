// Stand-in for Unity's UnityEngine.Events: UnityAction delegates and UnityEvent with AddListener,
// RemoveListener (UnityEvent) and Invoke. A listener that is a named method of a
// UnityEngine.Object is kept as target and method name, as a scene file keeps a persistent call, so
// Instantiate points it at the clone; any other listener is a runtime one and is not cloned.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        class Call
        {
            public Object target;
            public string methodName;
            public Delegate action;
        }

        [SerializeField] List<Call> calls = new List<Call>();

        protected void AddCall(Delegate listener)
        {
            if (listener == null) return;
            if (listener.Target is Object target && !listener.Method.IsStatic
                && listener.Method.DeclaringType.IsInstanceOfType(target) && listener.GetInvocationList().Length == 1)
                calls.Add(new Call { target = target, methodName = listener.Method.Name });
            else
                calls.Add(new Call { action = listener });
        }

        protected void RemoveCall(Delegate listener)
        {
            if (listener == null) return;
            calls.RemoveAll(c => c.action != null ? c.action.Equals(listener)
                : ReferenceEquals(c.target, listener.Target) && c.methodName == listener.Method.Name);
        }

        protected void InvokeCalls(object[] args)
        {
            foreach (Call c in calls.ToArray())
            {
                try
                {
                    if (c.action != null)
                        c.action.DynamicInvoke(args);
                    else if (c.target != null)
                        Find(c.target.GetType(), c.methodName, args.Length).Invoke(c.target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }

        /// <summary>
        /// This takes the first method with that name and argument count, searching from the
        /// target's own type toward its bases. With overloads of equal count it can call a
        /// different method from the one added, whereas Unity calls the added delegate itself.
        /// </summary>
        static MethodInfo Find(Type type, string name, int argCount)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount)
                        return m;
            throw new MissingMethodException(type.Name, name);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke() => InvokeCalls(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0) => InvokeCalls(new object[] { arg0 });
    }
}
