// Stand-in for the phone's speech recogniser: while listening it hears what the host hands it.
using System;

namespace PhoneSpeech {
    public static class SpeechRecognizer {
        private static Action<string> onResult, onError;

        public static bool isListening { get { return onResult != null; } }

        public static void StartListening(Action<string> resultCallback, Action<string> errorCallback) {
            onResult = resultCallback;
            onError = errorCallback;
        }

        public static void StopListening() {
            onResult = null;
            onError = null;
        }

        // The host: the user says these words; nothing is heard while not listening.
        public static bool Hear(string words) {
            Action<string> result = onResult, error = onError;
            StopListening();
            if (result == null) {
                return false;
            }
            if (string.IsNullOrWhiteSpace(words)) {
                error("No speech was recognized.");
            } else {
                result(words.Trim());
            }
            return true;
        }
    }
}
