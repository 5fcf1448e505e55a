// Stand-in for Unity's SceneManager and player loop: the host loads the scene it built and runs frames.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loaded;

        // Awake and OnEnable for every active object, in hierarchy order.
        public static void LoadScene() {
            loaded = true;
            foreach (GameObject root in roots.ToArray()) {
                root.Refresh();
            }
        }

        public static void UnloadScene() {
            foreach (GameObject root in roots.ToArray()) {
                Object.Destroy(root);
            }
            loaded = false;
        }

        public static bool RunFrame() {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) {
                root.ForEach(g => g.components.ForEach(c => {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).live) {
                        behaviours.Add((MonoBehaviour)c);
                    }
                }));
            }
            bool started = behaviours.FindAll(b => b.Tick(false)).Count > 0;
            behaviours.ForEach(b => b.Tick(true));
            foreach (Coroutine c in coroutines.ToArray()) {
                if (coroutines.Contains(c)) {
                    c.Step();
                }
            }
            Input.EndFrame();
            Time.time += Time.deltaTime;
            return started;
        }

        // Runs frames until two in a row start nothing and leave no coroutine waiting (at most the given simulated seconds).
        public static void RunUntilIdle(float maxSeconds = 120f) {
            float end = Time.time + maxSeconds;
            for (int quiet = 0; quiet < 2 && Time.time < end; ) {
                quiet = RunFrame() || coroutines.Count > 0 ? 0 : quiet + 1;
            }
        }
    }
}
