// Stand-in for Unity UI's Toggle: setting isOn to a new value fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Toggle : Selectable {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        private bool on;

        public bool isOn {
            get { return on; }
            set {
                if (on != value) {
                    on = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
