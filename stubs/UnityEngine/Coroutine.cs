// Stand-in for Unity's Coroutine: runs to each yield; WaitForSeconds waits simulated time, anything else a frame.
using System.Collections;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Coroutine {
        internal MonoBehaviour owner;
        private IEnumerator routine;
        private float resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step() {
            if (Time.time < resumeTime) {
                return;
            }
            bool more;
            try {
                more = routine.MoveNext();
            } catch (System.Exception e) {
                Debug.LogError(e.Message);
                more = false;
            }
            if (!more) {
                SceneManager.coroutines.Remove(this);
            } else if (routine.Current is WaitForSeconds) {
                resumeTime = Time.time + ((WaitForSeconds)routine.Current).seconds;
            }
        }
    }
}
