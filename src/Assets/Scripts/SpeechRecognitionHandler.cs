using System.IO;
using UnityEngine;
using PhoneSpeech;

public class SpeechRecognitionHandler : MonoBehaviour {

    // Listen with the phone's recognizer; the mic icon shows it recording until it hears or fails
    public void StartSpeechRecognition(ChatViewHandler view) {
        SpeechRecognizer.StartListening(text => {
            view.SetMicIcon(true, false);
            view.OnSpeechRecognitionCompleted(text);
        }, error => {
            view.SetMicIcon(true, false);
            view.OnSpeechError(error);
        });
        view.SetMicIcon(true, true);
    }

    public void StopSpeechRecognition(ChatViewHandler view) {
        SpeechRecognizer.StopListening();
        view.SetMicIcon(false, false);
    }

    // Speak with the phone's voice into a WAV file, then hand it to the view to play
    public void StartTTS(ChatViewHandler view, string text) {
        Directory.CreateDirectory(Application.persistentDataPath);
        string filename = Path.Combine(Application.persistentDataPath, "tts.wav");
        TextToSpeech.SynthesizeToFile(text, filename);
        view.OnTTSCompleted(filename);
    }
}
