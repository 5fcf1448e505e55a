// Stand-in for TextMesh Pro's TMP_TextInfo.
namespace TMPro {
    public class TMP_TextInfo {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }
}
