// Stand-in for Unity's Animator: remembers the triggers and bools set.
using System.Collections.Generic;

namespace UnityEngine {
    public class Animator : Component {
        public List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
    }
}
