// Stand-in for Unity's Time: simulated, one fixed step a frame.
namespace UnityEngine {
    public static class Time {
        public static float time;
        public static float deltaTime = 0.1f;
    }
}
