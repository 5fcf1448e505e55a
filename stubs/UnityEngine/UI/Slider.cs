// Stand-in for Unity UI's Slider: setting value to a new number fires onValueChanged.
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Slider : Selectable {
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        private float number;

        public float value {
            get { return number; }
            set {
                if (number != value) {
                    number = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
