// Stand-in for Unity UI's InputField.
namespace UnityEngine.UI {
    public class InputField : MonoBehaviour {
        public string text = "";
    }
}
