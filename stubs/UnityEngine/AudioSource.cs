// Stand-in for Unity's AudioSource: plays a clip for its length in simulated time.
namespace UnityEngine {
    public class AudioSource : Component {
        public AudioClip clip;
        private float endTime = -1f;

        public bool isPlaying { get { return clip != null && Time.time < endTime; } }

        public void Play() { endTime = Time.time + clip.length; }
        public void Stop() { endTime = -1f; }
    }
}
