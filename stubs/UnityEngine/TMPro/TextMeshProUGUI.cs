// Stand-in for TextMesh Pro's TextMeshProUGUI: rich text tags are hidden; <link="id"> tags are found.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace TMPro {
    public class TextMeshProUGUI : MonoBehaviour {
        public TMP_TextInfo textInfo = new TMP_TextInfo();
        private string source = "";

        public string text {
            get { return source; }
            set {
                source = value ?? "";
                List<TMP_LinkInfo> links = new List<TMP_LinkInfo>();
                int visible = 0, last = 0;
                // Only tags named in lowercase letters are hidden, so <#ff0000> counts as visible
                // text here, unlike TextMesh Pro.
                foreach (Match tag in Regex.Matches(source, "<(/?)([a-z]+)=?\"?([^\">]*)\"?[^>]*>")) {
                    visible += tag.Index - last;
                    last = tag.Index + tag.Length;
                    if (tag.Groups[2].Value != "link") {
                        continue;
                    }
                    if (tag.Groups[1].Value == "") {
                        links.Add(new TMP_LinkInfo { id = tag.Groups[3].Value, linkTextfirstCharacterIndex = visible });
                    } else if (links.Count > 0) {
                        TMP_LinkInfo link = links[links.Count - 1];
                        link.linkTextLength = visible - link.linkTextfirstCharacterIndex;
                        links[links.Count - 1] = link;
                    }
                }
                textInfo.linkInfo = links.ToArray();
            }
        }
    }
}
