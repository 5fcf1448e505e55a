using System;

namespace BotLibre.SDK.Server {
    // An error reported by the server, or a failure to reach it.
    public class SDKException : Exception {
        public SDKException(string message) : base(message) {
        }
    }
}
