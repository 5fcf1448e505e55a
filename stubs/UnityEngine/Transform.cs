// Stand-in for Unity's Transform: hierarchy and position.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Transform : Component {
        /// <summary>
        /// Plain fields: moving a parent does not move its children here, unlike Unity's
        /// world-space position.
        /// </summary>
        public Vector3 position;
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent) {
            Attach(newParent);
            SceneManager.roots.Remove(gameObject);
            if (newParent == null) {
                SceneManager.roots.Add(gameObject);
            }
            gameObject.Refresh();
        }

        internal void Attach(Transform newParent) {
            if (parent != null) {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null) {
                newParent.children.Add(this);
            }
        }

        internal override void ResetCopy() { children = new List<Transform>(); parent = null; }
    }
}
