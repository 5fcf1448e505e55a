// Stand-in for Unity's Mesh: only its blendshape names.
using System.Collections.Generic;

namespace UnityEngine {
    public class Mesh : Object {
        /// <summary>
        /// Unity's Mesh has no such settable name list.
        /// </summary>
        public List<string> blendShapeNames = new List<string>();

        public int blendShapeCount { get { return blendShapeNames.Count; } }
        public int GetBlendShapeIndex(string name) { return blendShapeNames.IndexOf(name); }
        public string GetBlendShapeName(int index) { return blendShapeNames[index]; }
    }
}
