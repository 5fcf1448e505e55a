// Stand-in for Unity's Header attribute.
namespace UnityEngine {
    public class HeaderAttribute : System.Attribute {
        public HeaderAttribute(string text) { }
    }
}
