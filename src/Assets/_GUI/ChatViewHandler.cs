/*
 * Drives the chat screen. Typed or recognized text goes through BotLibreHandler.SendChat, and the
 * reply fills the bot log. Flags and corrections share the popup input and are sent as chat
 * messages with the matching option. OnEnable shows the avatar and background, subscribes to popup
 * and speech-end events, and opens a new conversation; OnDisable undoes these steps. Speech
 * recognition restarts when the bot's speech ends, so listening and talking take turns. Sound,
 * device voice, microphone and dark background settings are kept in PlayerPrefs, and the touch
 * mode buttons highlight the active camera mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatViewHandler : MenuHandler {

    private GameObject avatar;
    
    public InputField chatText;
    public Text botChatLog;
    public Text userChatLog;
    public Image soundToggleButtonImage;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    public Image micImage;
    public Sprite micOffSprite;
    public Sprite micOnSprite;
    public Sprite micRecordingSprite;
    /// <summary>
    /// flag and correction record which popup is open, since both popups report to the same finish
    /// callback.
    /// </summary>
    private bool flag = false;
    private bool correction = false;
    private SpeechRecognitionHandler speechHandler;
    private bool speechRecognition = true;

    public TouchCamera touchCamera;
    public Button panButton;
    public Button rotateButton;
    public Button zoomButton;
    public Button centerButton;
    public Dropdown menuDropdown;

    /// <summary>
    /// Set only by SetMicIcon, to match the icon shown.
    /// </summary>
    private bool isRecording, isListening;

    private bool darkBackground;
    public Color lightBackgroundColor;
    public Color lightFloorColor;
    public Color darkBackgroundColor;
    public Color darkFloorColor;
    public GameObject background;

    // Start is called before the first frame update
    public void Start() {
        // Unity calls Start after the first OnEnable, so the saved mic and background settings
        // take effect here. Until then, OnEnable's UpdateBackground uses the field defaults.
        speechHandler = BotLibreHandler.Instance.GetSpeechHandler();
        FindObjectOfType<TouchCamera>().Reset();
        speechRecognition = PlayerPrefs.GetInt("speechRecognition", 1) == 1 ? true : false;
        SetMicIcon(speechRecognition, false);

        darkBackground = PlayerPrefs.GetInt("DarkBackground", 0) == 1 ? true : false;
        UpdateBackground();
    }

    private void OnEnable() {
        avatar = BotLibreHandler.Instance.avatar;

        // Setup event handlers
        PopupInputFieldHandler.OnPopupInputFieldFinishAction += PopupInputFieldFinished;
        PopupInputFieldHandler.OnPopupInputFieldCancelAction += PopupInputFieldCanceled;
        BotLibreHandler.OnEndSpeech += OnSpeechEnded;

        // Activate avatar and background
        avatar.SetActive(true);
        background.SetActive(true);

        userChatLog.text = string.Empty;

        // New conversation
        BotLibreHandler.conversation = null;
        // With the conversation cleared, sending null opens a new conversation, and its first
        // reply is shown.
        var response = BotLibreHandler.Instance.SendChat(this, null);
        botChatLog.text = response.message;

        FindObjectOfType<TouchCamera>().Reset();

        SetMicIcon(speechRecognition, false);

        // Pan is the touch mode each time the chat opens.
        OnClickPanButton();

        // Prevent phone from turning off screen
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (BotLibreHandler.speak) {
            soundToggleButtonImage.sprite = soundOnSprite;
        } else {
            soundToggleButtonImage.sprite = soundOffSprite;
        }

        UpdateBackground();
    }

    private void OnDisable() {
        PopupInputFieldHandler.OnPopupInputFieldFinishAction -= PopupInputFieldFinished;
        PopupInputFieldHandler.OnPopupInputFieldCancelAction -= PopupInputFieldCanceled;
        BotLibreHandler.OnEndSpeech -= OnSpeechEnded;

        // Hide avatar and background
        if (avatar != null) {
            avatar.SetActive(false);
        }
        if (background != null) {
            background.SetActive(false);
        }
        // The camera gets a transparent white background while the chat is hidden;
        // UpdateBackground sets the chosen color again on return.
        touchCamera.GetComponent<Camera>().backgroundColor = new Color(1f, 1f, 1f, 0f);

        // Stop any Speech Recognition
        if (speechHandler) {
            speechHandler.StopSpeechRecognition(this);
        }

        // Allow screen off
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }

    public void OnChatTextEntered() {
        // Blank or whitespace-only input is ignored and nothing is sent.
        if (chatText.text.Trim().Length == 0) {
            return;
        }

        // Stop speech recognition
        if (speechRecognition && speechHandler) {
            speechHandler.StopSpeechRecognition(this);
        }

        userChatLog.text = chatText.text;
        var response = BotLibreHandler.Instance.SendChat(this, chatText.text);
        botChatLog.text = response.message;
        chatText.text = string.Empty;
    }

    public void OnMenuButtonClicked() {
    }

    public void OnMicrophoneButtonClicked() {
        // The new state is saved so that Start restores it next time.
        speechRecognition = !speechRecognition;

        if (speechRecognition) {
            speechHandler.StartSpeechRecognition(this);
        } else {
            speechHandler.StopSpeechRecognition(this);
        }

        PlayerPrefs.SetInt("speechRecognition", speechRecognition ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void OnCorrectionButtonClicked() {
        // Set before the popup opens so PopupInputFieldFinished knows the text is a correction.
        correction = true;
        guiHandler.ShowPopupInputFieldPanel("Correction", "Enter correction to the bot's response (what it should have said)", "Enter correction to the bot's response (what it should have said)");
    }

    public void OnFlagButtonClicked() {
        // Flagging needs a signed-in user; otherwise only a notice is shown and flag stays false.
        if (BotLibreHandler.user == null) {
            guiHandler.ShowPopupPanel("Flag", "You must sign in to flag a response");
        } else {
            flag = true;
            guiHandler.ShowPopupInputFieldPanel("Flag", "Enter reason for flagging response as offensive", "Enter reason for flagging response as offensive");
        }
    }

    public override void OnBackButtonPressed() {
        guiHandler.ShowViewWebMedium(BotLibreHandler.instance.id, false);
    }

    // Callback from PopupInputFieldHander when user pressed Save on text input field
    public void PopupInputFieldFinished(string result) {
        // On blank input, flag and correction stay as they are, so the pending action remains
        // open.
        if (result.Trim().Length == 0) {
            // Empty flag not allowed
            return;
        }

        // Flag is checked first, so it takes precedence if both are set.
        if (flag) {
            // Finish flag option
            flag = false;
            SubmitFlag(result);
        } else if (correction) {
            // Finish correction option
            correction = false;
            SubmitCorrection(result);
        }
    }

    // Callback from PopupInputFieldHander when user cancels text input field
    public void PopupInputFieldCanceled() {
        flag = false;
        correction = false;
    }

    private void SubmitFlag(string reason) {
        // Flags and corrections are sent as chat messages with their options set; their replies
        // are not written to the chat log.
        BotLibreHandler.Instance.SendChat(this, reason.Trim(), true);
    }

    private void SubmitCorrection(string correct) {
        BotLibreHandler.Instance.SendChat(this, correct.Trim(), false, true);
    }

    public void OnSpeechError(string error) {
        guiHandler.ShowPopupPanel("Error", error);
    }

    public void OnTTSCompleted(string filename) {
        // Plays the device TTS output through the same audio path as server speech, and that path
        // raises the speech events.
        BotLibreHandler.Instance.LoadAudioFile("file:///" + filename);
    }

    public void OnSoundToggleClicked() {
        BotLibreHandler.speak = !BotLibreHandler.speak;

        if (BotLibreHandler.speak) {
            soundToggleButtonImage.sprite = soundOnSprite;
        } else {
            soundToggleButtonImage.sprite = soundOffSprite;
        }

        PlayerPrefs.SetInt("Speak", BotLibreHandler.speak ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Recognized speech is handled exactly like typed text.
    /// </summary>
    public void OnSpeechRecognitionCompleted(string speech) {
        chatText.text = speech;
        OnChatTextEntered();
    }

    /// <summary>
    /// Each mode button tints itself and sets the other three to white.
    /// </summary>
    public void OnClickPanButton() {
        touchCamera.SetTouchMode(TouchCamera.TouchMode.PAN);
        panButton.image.color = Color.blue;
        rotateButton.image.color = Color.white;
        zoomButton.image.color = Color.white;
        centerButton.image.color = Color.white;
    }

    public void OnClickRotateButton() {
        touchCamera.SetTouchMode(TouchCamera.TouchMode.ROTATE);
        panButton.image.color = Color.white;
        rotateButton.image.color = Color.green;
        zoomButton.image.color = Color.white;
        centerButton.image.color = Color.white;
    }

    public void OnClickZoomButton() {
        touchCamera.SetTouchMode(TouchCamera.TouchMode.ZOOM);
        panButton.image.color = Color.white;
        rotateButton.image.color = Color.white;
        zoomButton.image.color = Color.red;
        centerButton.image.color = Color.white;
    }

    public void OnClickResetButton() {
        touchCamera.Reset();
    }

    public void OnMenuItemSelected() {
        // Dropdown positions: 0 toggles device voice, 1 opens avatar selection, 2 opens avatar
        // customization, 3 toggles the dark background.
        switch (menuDropdown.value) {
            case 0: ToggleDeviceVoice(); break;
            case 1: SwitchAvatar(); break;
            case 2: EditAvatar(); break;
            case 3: ToggleDarkBackground(); break;
        }
    }

    private void ToggleDeviceVoice() {
        // BotLibreHandler reads the saved value only outside the editor.
        BotLibreHandler.deviceVoice = !BotLibreHandler.deviceVoice;

        PlayerPrefs.SetInt("DeviceVoice", BotLibreHandler.deviceVoice ? 1 : 0);
        PlayerPrefs.Save();
    }

    private void SwitchAvatar() {
        guiHandler.ShowSelectAvatarPanel(true);
    }

    private void EditAvatar() {
        guiHandler.ShowCustomizeAvatarPanel(true);
    }

    /// <summary>
    /// If on is false, the off icon shows whatever recording says. isListening follows on, and
    /// isRecording needs both on and recording.
    /// </summary>
    public void SetMicIcon(bool on, bool recording) {
        if (!on) {
            micImage.sprite = micOffSprite;
            isRecording = false;
            isListening = false;
        } else if (on && recording) {
            micImage.sprite = micRecordingSprite;
            isListening = true;
            isRecording = true;
        } else {
            micImage.sprite = micOnSprite;
            isListening = true;
            isRecording = false;
        }
    }

    public void OnSpeechEnded() {
        // Listening resumes after the bot finishes speaking, and only while recognition is
        // enabled.
        if (speechRecognition && speechHandler) {
            speechHandler.StartSpeechRecognition(this);
        }
    }

    private void ToggleDarkBackground() {
        darkBackground = !darkBackground;

        UpdateBackground();

        PlayerPrefs.SetInt("DarkBackground", darkBackground ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Dark mode uses white text with the dark camera and floor colors; light mode uses black text
    /// with the light colors. The floor color goes on the material of the first Renderer under
    /// background.
    /// </summary>
    private void UpdateBackground() {
        if (darkBackground) {
            botChatLog.color = Color.white;
            userChatLog.color = Color.white;
            touchCamera.GetComponent<Camera>().backgroundColor = darkBackgroundColor;
            background.GetComponentInChildren<Renderer>().material.color = darkFloorColor;
        } else {
            botChatLog.color = Color.black;
            userChatLog.color = Color.black;
            touchCamera.GetComponent<Camera>().backgroundColor = lightBackgroundColor;
            background.GetComponentInChildren<Renderer>().material.color = lightFloorColor;
        }
    }
}
