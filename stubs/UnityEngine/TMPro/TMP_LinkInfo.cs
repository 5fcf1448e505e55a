// Stand-in for TextMesh Pro's TMP_LinkInfo.
namespace TMPro {
    public struct TMP_LinkInfo {
        public int linkTextfirstCharacterIndex;
        public int linkTextLength;
        internal string id;

        public string GetLinkID() { return id; }
    }
}
