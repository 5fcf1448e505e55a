// Stand-in for Unity's AudioClip: its length comes from the WAV header.
using System;
using System.Text;

namespace UnityEngine {
    public class AudioClip : Object {
        /// <summary>
        /// Unity's length is a read-only property; here it is a writable field.
        /// </summary>
        public float length;

        internal static AudioClip FromWAV(byte[] wav) {
            AudioClip clip = new AudioClip();
            int byteRate = 0;
            for (int i = 12; wav != null && i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4)) {
                string id = Encoding.ASCII.GetString(wav, i, 4);
                if (id == "fmt ") {
                    byteRate = BitConverter.ToInt32(wav, i + 16);
                } else if (id == "data" && byteRate > 0) {
                    clip.length = (float)BitConverter.ToInt32(wav, i + 4) / byteRate;
                    break;
                }
            }
            return clip;
        }
    }
}
