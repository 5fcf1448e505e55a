// Stand-in for Unity's UnityEvent<T0>.
using System;

namespace UnityEngine.Events {
    public class UnityEvent<T0> : UnityEventBase {
        /// <summary>
        /// Takes Action&lt;T0&gt;; Unity takes UnityAction&lt;T0&gt;.
        /// </summary>
        public void AddListener(Action<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg) { Fire(arg); }
    }
}
