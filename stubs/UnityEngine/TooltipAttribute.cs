// Stand-in for Unity's Tooltip attribute.
namespace UnityEngine {
    public class TooltipAttribute : System.Attribute {
        public TooltipAttribute(string text) { }
    }
}
