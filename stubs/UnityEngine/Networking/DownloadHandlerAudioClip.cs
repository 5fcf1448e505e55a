// Stand-in for Unity's DownloadHandlerAudioClip.
namespace UnityEngine.Networking {
    public static class DownloadHandlerAudioClip {
        /// <summary>
        /// Always decodes as WAV.
        /// </summary>
        public static AudioClip GetContent(UnityWebRequest www) { return AudioClip.FromWAV(www.data); }
    }
}
