// Stand-in for TextMesh Pro's TMP_TextUtilities: a one-line layout, one unit a visible character.
using UnityEngine;

namespace TMPro {
    public static class TMP_TextUtilities {
        public static int FindIntersectingLink(TextMeshProUGUI text, Vector3 position, Camera camera) {
            for (int i = 0; i < text.textInfo.linkInfo.Length; i++) {
                TMP_LinkInfo link = text.textInfo.linkInfo[i];
                if (position.x >= link.linkTextfirstCharacterIndex && position.x < link.linkTextfirstCharacterIndex + link.linkTextLength) {
                    return i;
                }
            }
            return -1;
        }
    }
}
