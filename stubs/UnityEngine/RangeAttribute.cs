// Stand-in for Unity's Range attribute.
namespace UnityEngine {
    public class RangeAttribute : System.Attribute {
        public RangeAttribute(float min, float max) { }
    }
}
