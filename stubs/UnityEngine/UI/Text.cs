// Stand-in for Unity UI's Text.
namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text = "";
        public Color color;
    }
}
