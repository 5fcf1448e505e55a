// Stand-in for Unity UI's Dropdown: setting value to a new index fires onValueChanged; the option lists do not.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI {
    public class Dropdown : Selectable {
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        private int index;

        public int value {
            get { return index; }
            set {
                int clamped = System.Math.Max(0, System.Math.Min(value, options.Count - 1));
                if (index != clamped) {
                    index = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }

        public void ClearOptions() {
            options.Clear();
            index = 0;
        }

        public void AddOptions(List<string> names) { names.ForEach(n => options.Add(new OptionData(n))); }
        public void AddOptions(List<OptionData> items) { options.AddRange(items); }

        public class OptionData {
            public string text;
            public Sprite image;

            public OptionData(string text, Sprite image = null) {
                this.text = text;
                this.image = image;
            }
        }
    }
}
