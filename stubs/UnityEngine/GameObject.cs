// Stand-in for Unity's GameObject: components, activation and Unity's lifecycle calls.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class GameObject : Object {
        public Transform transform { get; private set; }
        internal List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject") {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneManager.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        /// <summary>
        /// Here this reads false for a destroyed object, whereas Unity throws a
        /// MissingReferenceException on any access to a destroyed GameObject.
        /// </summary>
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value) {
            active = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            components.Add(c);
            Refresh();
            return c;
        }

        public T GetComponent<T>() {
            foreach (Component c in components) {
                if (c is T) {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>() {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>() {
            List<T> found = new List<T>();
            ForEach(g => {
                if (g.activeInHierarchy) {
                    foreach (Component c in g.components) {
                        if (c is T) {
                            found.Add((T)(object)c);
                        }
                    }
                }
            });
            return found.ToArray();
        }

        /// <summary>
        /// Searches this object and its ancestors, inactive ones included, unlike Unity's default,
        /// which returns components only from active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) {
                    return c;
                }
            }
            return default(T);
        }

        internal void ForEach(Action<GameObject> action) {
            action(this);
            foreach (Transform child in transform.children.ToArray()) {
                child.gameObject.ForEach(action);
            }
        }

        // Calls Awake/OnEnable or OnDisable on each behaviour whose state in the loaded scene changed.
        internal void Refresh() {
            ForEach(g => {
                foreach (Component c in g.components.ToArray()) {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null) {
                        b.UpdateState(SceneManager.loaded && g.activeInHierarchy);
                    }
                }
            });
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map) {
            GameObject clone = (GameObject)Copy();
            map[this] = clone;
            clone.components = new List<Component>();
            foreach (Component c in components) {
                Component copy = (Component)c.Copy();
                copy.gameObject = clone;
                copy.ResetCopy();
                clone.components.Add(copy);
                map[c] = copy;
            }
            clone.transform = (Transform)map[transform];
            foreach (Transform child in transform.children) {
                child.gameObject.CloneTree(map).transform.Attach(clone.transform);
            }
            return clone;
        }
    }
}
