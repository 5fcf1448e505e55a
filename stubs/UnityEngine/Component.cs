// Stand-in for Unity's Component.
namespace UnityEngine {
    public class Component : Object {
        /// <summary>
        /// Settable field here; Unity's gameObject is a read-only property.
        /// </summary>
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        internal virtual void ResetCopy() { }
    }
}
