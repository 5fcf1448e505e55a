// Stand-in for Unity's WWW: a real GET (http or file) made at once; yielding it waits a frame.
using UnityEngine.Networking;

namespace UnityEngine {
    public class WWW {
        public string url, error;
        public byte[] bytes;

        public WWW(string url) {
            this.url = url;
            bytes = UnityWebRequest.Fetch(url, out error);
        }

        public Texture2D texture { get { return Texture2D.FromPNG(bytes); } }
    }
}
