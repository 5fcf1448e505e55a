// Stand-in for Unity's KeyCode.
namespace UnityEngine {
    public enum KeyCode { Escape }
}
