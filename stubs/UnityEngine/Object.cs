// Stand-in for Unity's UnityEngine.Object: destroyed objects compare equal to null.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return (a ? (bool)b && ReferenceEquals(a, b) : !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Unlike Unity, which defers destruction to the end of the frame and also destroys single
        /// components or assets, this marks a GameObject destroyed at once and ignores any other
        /// object.
        /// </summary>
        public static void Destroy(Object o) {
            GameObject go = o as GameObject;
            if (go == null) {
                return;
            }
            go.transform.Attach(null);
            SceneManager.roots.Remove(go);
            go.ForEach(g => g.components.ForEach(c => c.destroyed = g.destroyed = true));
            go.Refresh();
        }

        /// <summary>
        /// Does nothing here; Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) { }

        public static T FindObjectOfType<T>() where T : Object {
            foreach (GameObject root in SceneManager.roots.ToArray()) {
                T found = root.GetComponentInChildren<T>();
                if (found != null) {
                    return found;
                }
            }
            return null;
        }

        // Clones the object with its children; fields that point into the original point into the clone.
        public static GameObject Instantiate(GameObject original, Transform parent) {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = original.CloneTree(map);
            foreach (Object copy in map.Values) {
                for (Type t = copy.GetType(); t != typeof(Object); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object v = f.GetValue(copy);
                        if (v is Object && map.ContainsKey((Object)v)) {
                            f.SetValue(copy, map[(Object)v]);
                        } else if (v is UnityEventBase) {
                            f.SetValue(copy, Activator.CreateInstance(v.GetType()));
                        }
                    }
                }
            }
            clone.transform.SetParent(parent);
            return clone;
        }

        internal Object Copy() { return (Object)MemberwiseClone(); }
    }
}
