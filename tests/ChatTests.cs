/*
 * Checks chat replies and the avatar's reaction, learning a correction, the sign-in rule for
 * flagging, heard speech and device voice, camera gestures and the chat menu. Where the screen
 * text does not show a result, the assertions read animator triggers, audio clip length and
 * PlayerPrefs directly.
 */
using System.Linq;
using PhoneSpeech;
using UnityEngine;
using Xunit;

// Chat, correction and flag, speech, camera and chat menu.
public class ChatTests : SceneTest {
    [Fact]
    public void ChatRepliesAndTheAvatarSpeaksWithEmotion() {
        Assert.Contains("botChatLog: Hi, I'm Julie. Great to meet you!", OpenChat("166"));
        Animator animator = BotLibreHandler.Instance.avatar.GetComponent<Animator>();
        AudioSource audio = BotLibreHandler.Instance.avatar.GetComponent<AudioSource>();
        // The greeting fires Happy, and the weather reply ends on Love.
        Assert.Equal(new[] { "Happy" }, animator.triggers);
        Assert.Contains("botChatLog: I hope it is sunny where you are, I love sunny days.", Do("set ChatViewHandler.chatText what is the weather", "click ChatViewHandler.OnChatTextEntered"));
        Assert.Equal("Love", animator.triggers.Last());
        Assert.Equal(0.08f * 52, audio.clip.length, 2);
        // A message of only spaces must send no request, so no POST line appears.
        Assert.DoesNotContain("POST", Do("set ChatViewHandler.chatText  ", "click ChatViewHandler.OnChatTextEntered"));
        Do("click ChatViewHandler.OnSoundToggleClicked", "set ChatViewHandler.chatText I am sad", "click ChatViewHandler.OnChatTextEntered");
        // Sound is now off, so the clip from the weather reply is left as it was and the setting
        // is saved as Speak 0.
        Assert.Equal(0.08f * 52, audio.clip.length, 2);
        Assert.Equal(0, PlayerPrefs.GetInt("Speak"));
    }

    [Fact]
    public void CorrectionIsLearntAndFlagNeedsSignIn() {
        OpenChat("167");
        Do("set ChatViewHandler.chatText What is my name?", "click ChatViewHandler.OnChatTextEntered", "click ChatViewHandler.OnCorrectionButtonClicked");
        // Escape closes only the correction popup and leaves the chat panel open.
        Do("key escape");
        Assert.True(Find<GUIHandler>().chatPanel.activeSelf);
        Assert.False(Find<GUIHandler>().popupInputFieldPanel.activeSelf);
        // Confirming an empty correction sends nothing.
        Assert.DoesNotContain("POST", Do("click ChatViewHandler.OnCorrectionButtonClicked", "click PopupInputFieldHandler.OnOKButtonClicked"));
        Do("click ChatViewHandler.OnCorrectionButtonClicked", "set PopupInputFieldHandler.inputField Your name is Eddie's friend.", "click PopupInputFieldHandler.OnOKButtonClicked");
        // The learned answer must match despite different case and no question mark.
        Assert.Contains("botChatLog: Your name is Eddie's friend.", Do("set ChatViewHandler.chatText what is my NAME", "click ChatViewHandler.OnChatTextEntered"));
        Assert.Contains("You must sign in to flag a response", Do("click ChatViewHandler.OnFlagButtonClicked"));
    }

    [Fact]
    public void MicrophoneHearsAndDeviceVoiceSpeaks() {
        OpenChat("165");
        // Opening chat starts listening. Empty speech raises a popup, and once the mic button
        // turns listening off, heard speech is ignored.
        Assert.True(SpeechRecognizer.isListening);
        Assert.Contains("userChatLog: what is your name", Do("hear what is your name"));
        Assert.Contains("descriptionText: No speech was recognized.", Do("hear  "));
        Assert.Contains("micImage: micOffSprite", Do("click PopupHandler.OnOKButtonClicked", "click ChatViewHandler.OnMicrophoneButtonClicked"));
        Assert.Contains("not listening", Do("hear hello"));
        Do("set ChatViewHandler.menuDropdown Dark Background", "set ChatViewHandler.menuDropdown Device Voice", "set ChatViewHandler.chatText help");
        Assert.True(BotLibreHandler.deviceVoice);
        Do("click ChatViewHandler.OnChatTextEntered");
        // The device voice must give a clip of a different length from the server voice: 0.07 × 50
        // rather than 0.08 × 52 seconds.
        Assert.Equal(0.07f * 50, BotLibreHandler.Instance.avatar.GetComponent<AudioSource>().clip.length, 2);
    }

    [Fact]
    public void CameraMovesByModeAndResetsAndBackgroundTurnsDark() {
        OpenChat("165");
        Transform camera = Object.FindObjectOfType<TouchCamera>().transform;
        // The default drag mode moves the camera, and the expected positions are exact values.
        Do("drag 100 50");
        Assert.Equal(new Vector3(-1, 1, -3), camera.position);
        Do("click ChatViewHandler.OnClickResetButton", "click ChatViewHandler.OnClickZoomButton", "drag 0 50");
        Assert.Equal(new Vector3(0, 1.5f, -2), camera.position);
        // In rotate mode, a 180 drag across turns the camera 90 degrees and swings it to x = -3,
        // checked to three places.
        Do("click ChatViewHandler.OnClickResetButton", "click ChatViewHandler.OnClickRotateButton", "drag 180 0");
        Assert.Equal(90f, camera.eulerAngles.y);
        Assert.Equal(-3f, camera.position.x, 3);
        Assert.Contains("background RGBA(0, 0, 0, 1)", Do("set ChatViewHandler.menuDropdown Dark Background"));
        // The dark background is saved as DarkBackground 1.
        Assert.Equal(1, PlayerPrefs.GetInt("DarkBackground"));
    }
}
