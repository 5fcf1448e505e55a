// Stand-in for Unity's MonoBehaviour: magic methods (also private, also in a base class) and coroutines.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class MonoBehaviour : Component {
        private bool awoken, started;
        internal bool live;

        public Coroutine StartCoroutine(IEnumerator routine) {
            Coroutine c = new Coroutine(this, routine);
            SceneManager.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) {
            SceneManager.coroutines.Remove(routine);
        }

        internal void UpdateState(bool shouldLive) {
            if (shouldLive == live) {
                return;
            }
            live = shouldLive;
            if (live) {
                if (!awoken) {
                    awoken = true;
                    Call("Awake");
                }
                Call("OnEnable");
            } else {
                SceneManager.coroutines.RemoveAll(c => c.owner == this);
                Call("OnDisable");
            }
        }

        internal bool Tick(bool update) {
            if (!update && !started) {
                started = true;
                Call("Start");
                return true;
            } else if (update && live) {
                Call("Update");
            }
            return false;
        }

        internal override void ResetCopy() { awoken = started = live = false; }

        // An exception in a magic method is logged, as Unity does, and the game goes on.
        private void Call(string name) {
            MethodInfo m = null;
            for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (m == null) {
                return;
            }
            try {
                m.Invoke(this, null);
            } catch (TargetInvocationException e) {
                // Only the inner exception's message is logged, where Unity logs the whole
                // exception with its stack trace.
                Debug.LogError(e.InnerException.Message);
            }
        }
    }
}
