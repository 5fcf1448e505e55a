// Stand-in for Unity's AudioSource: the phone's speaker; playing takes the clip's length.
namespace UnityEngine {
    public class AudioSource : Component {
        public AudioClip clip;

        public void Play() { Debug.Log("Playing " + clip.length + "s"); }
    }
}
