// Stand-in for Unity's WWW: a real GET (http or file) made at once; yielding it waits a frame.
using UnityEngine.Networking;

namespace UnityEngine {
    public class WWW {
        public byte[] bytes;

        public WWW(string url) {
            bytes = UnityWebRequest.Fetch(url, out string error);
        }

        public Texture2D texture { get { return Texture2D.FromPNG(bytes); } }
    }
}
