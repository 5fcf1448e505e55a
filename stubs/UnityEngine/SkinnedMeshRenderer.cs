// Stand-in for Unity's SkinnedMeshRenderer: blendshape weights.
using System.Collections.Generic;

namespace UnityEngine {
    public class SkinnedMeshRenderer : Renderer {
        public Mesh sharedMesh;
        private Dictionary<int, float> weights = new Dictionary<int, float>();

        public float GetBlendShapeWeight(int index) { return weights.ContainsKey(index) ? weights[index] : 0f; }
        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
    }
}
