// Stand-in for Unity UI's Button.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Button : Selectable {
        public UnityEvent onClick = new UnityEvent();
    }
}
