// Stand-in for Unity's UnityWebRequestMultimedia.
namespace UnityEngine.Networking {
    public static class UnityWebRequestMultimedia {
        /// <summary>
        /// Ignores audioType, which Unity uses to decode the clip.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) { return new UnityWebRequest(uri); }
    }
}
