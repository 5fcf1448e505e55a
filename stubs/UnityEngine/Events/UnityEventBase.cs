// Stand-in for Unity's UnityEventBase: listeners called in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {
    public abstract class UnityEventBase {
        protected List<Delegate> listeners = new List<Delegate>();

        protected void Fire(params object[] args) {
            foreach (Delegate d in listeners.ToArray()) {
                d.DynamicInvoke(args);
            }
        }
    }
}
