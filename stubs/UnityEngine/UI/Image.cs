// Stand-in for Unity UI's Image.
namespace UnityEngine.UI {
    public class Image : MonoBehaviour {
        public Sprite sprite;
        public bool preserveAspect;
        public Color color;
    }
}
