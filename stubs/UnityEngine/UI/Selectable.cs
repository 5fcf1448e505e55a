// Stand-in for Unity UI's Selectable.
namespace UnityEngine.UI {
    public class Selectable : MonoBehaviour {
        public bool interactable = true;
        public Image image;
    }
}
