// Stand-in for Unity's UnityEvent.
namespace UnityEngine.Events {
    public class UnityEvent : UnityEventBase {
        /// <summary>
        /// Unlike Unity, listeners cannot be removed.
        /// </summary>
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { Fire(); }
    }
}
