/*
 * Removes every run from "<" to the next ">", then decodes HTML entities, so "&lt;b&gt;" comes
 * back as a literal "<b>"; null gives an empty string.
 */
using System.Net;
using System.Text.RegularExpressions;

namespace BotLibre.SDK.Util {
    // Text helpers.
    public static class Utils {
        public static string StripTags(string html) {
            return html == null ? "" : WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
        }
    }
}
