// Stand-in for UnityEngine.Events: UnityEvent with listeners added in code (AddListener) and those
// wired in a prefab (persistent calls, see UnityEngine.Prefab.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        readonly List<Action> persistent = new List<Action>();

        internal void AddPersistentCall(Action call) { persistent.Add(call); }

        protected void InvokePersistent()
        {
            foreach (Action call in persistent.ToArray()) call();
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        readonly List<UnityAction<T0, T1>> calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> call) { calls.Add(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            InvokePersistent();
            foreach (UnityAction<T0, T1> call in calls.ToArray()) call(arg0, arg1);
        }
    }
}
