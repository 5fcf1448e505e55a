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

        public static void RunFrame() {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray()) {
                root.ForEach(g => g.components.ForEach(c => {
                    if (c is MonoBehaviour && ((MonoBehaviour)c).live) {
                        behaviours.Add((MonoBehaviour)c);
                    }
                }));
            }
            behaviours.ForEach(b => b.Tick(false));
            behaviours.ForEach(b => b.Tick(true));
            foreach (Coroutine c in coroutines.ToArray()) {
                if (coroutines.Contains(c)) {
                    c.Step();
                }
            }
            Input.EndFrame();
            Time.time += Time.deltaTime;
        }

        // Runs frames until no coroutine waits (at most the given simulated seconds).
        public static void RunUntilIdle(float maxSeconds = 120f) {
            float end = Time.time + maxSeconds;
            do {
                RunFrame();
            } while (coroutines.Count > 0 && Time.time < end);
        }
    }
}
