// Stand-in for Unity's Texture2D: only the size, read from a PNG header.
namespace UnityEngine {
    public class Texture2D : Object {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        internal static Texture2D FromPNG(byte[] png) {
            return new Texture2D(png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19], png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
        }
    }
}
