// Stand-in for Unity's UnityWebRequest: a real GET (http or file) made when sent.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking {
    public class UnityWebRequest : IDisposable {
        private static HttpClient client = new HttpClient();
        public string url, error;
        public byte[] data;

        public UnityWebRequest(string url) { this.url = url; }

        /// <summary>
        /// Also true for HTTP error statuses, which Unity reports through isHttpError instead.
        /// </summary>
        public bool isNetworkError { get { return error != null; } }

        public AsyncOperation SendWebRequest() {
            // Blocks until the fetch is done, unlike Unity's asynchronous send.
            data = Fetch(url, out error);
            return new AsyncOperation();
        }

        public void Dispose() { }

        internal static byte[] Fetch(string url, out string error) {
            error = null;
            try {
                if (url.StartsWith("file://")) {
                    return File.ReadAllBytes(url.Substring(7));
                }
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url))) {
                    response.EnsureSuccessStatusCode();
                    return response.Content.ReadAsByteArrayAsync().Result;
                }
            } catch (Exception e) {
                error = e.Message;
                return null;
            }
        }
    }
}
