// Stand-in for Unity's Renderer.
namespace UnityEngine {
    public class Renderer : Component {
        public Material material = new Material();
    }
}
