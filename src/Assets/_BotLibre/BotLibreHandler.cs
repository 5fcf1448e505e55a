/*
 * Keeps one persistent chat session with a Bot Libre bot and reports its progress through static
 * events. Awake keeps a single instance across scene loads. Start builds the SDK connection, tries
 * to restore a saved login token, picks a startup bot, and loads the voice and avatar settings
 * from PlayerPrefs. SendChat sends each message with the remembered conversation id, then starts
 * speech in one of two ways: it downloads server audio in GetAudioClip, or it hands the text to
 * the device speech handler. It then raises the emotion event. Most session state is static, so
 * other scripts read connection, user, instance and conversation directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BotLibre.SDK;
using BotLibre.SDK.Config;
using UnityEngine.Networking;

public class BotLibreHandler : MonoBehaviour {

    public static bool DEBUG = true;
    public static string applicationId = "YOUR_APPLICATION_ID";                   // BotLibre Application ID
    public static string launchInstanceId = "165";                                // Instance ID of startup instance (Bot/Avatar/Definition)
    public static string launchInstanceName = string.Empty;
    public static List<WebMediumConfig> instances = new List<WebMediumConfig>();
    public static bool speak = true;
    public static bool deviceVoice = false;

    private static BotLibreHandler _instance;
    public static BotLibreHandler Instance { get { return _instance; } }

    public static SDKConnection connection; // The REST API Connection
    public static UserConfig user; // Current user logged in
    public static WebMediumConfig instance; // Current bot/avatar talking to
    public static string conversation; // Remember conversation id for multi-turn chat
    public GameObject avatar;
    private SpeechRecognitionHandler speechHandler;

    // Event handing
    public delegate void LoginAction();
    public static event LoginAction OnLogin;
    public delegate void LogoutAction();
    public static event LogoutAction OnLogout;
    public delegate void StartSpeechAction();
    public static event StartSpeechAction OnStartSpeech;
    public delegate void EndSpeechAction();
    public static event EndSpeechAction OnEndSpeech;
    public delegate void EmotionChangeAction(string emotion);
    public static event EmotionChangeAction OnEmotionChange;
    public delegate void AudioClipReceived(AudioClip audioClip);
    public static event AudioClipReceived OnAudioClipReceived;

    private void Awake() {
        // A second copy destroys its own GameObject, so the first handler is the one that persists
        // across scene loads.
        if (_instance != null && _instance != this) {
            Destroy(this.gameObject);
        } else {
            _instance = this;
            DontDestroyOnLoad(this);
        }
    }

    // Start is called before the first frame update
    void Start() {
        // Create connection object
        Credentials creds = new BotLibreCredentials(applicationId);
        connection = new SDKConnection(creds);
        connection.Debug = DEBUG;

        // Attempt to restore login
        if (user == null) {
            string login = PlayerPrefs.GetString("user");
            string token = PlayerPrefs.GetString("token");
            if (!string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(token)) {
                UserConfig config = new UserConfig();
                config.user = login;
                config.token = token;
                if (connection.Connect(config) != null) {
                    user = connection.User;
                    if (OnLogin != null) {
                        OnLogin();
                    }
                }
            }
        }
        // Raised whenever no user is signed in after the restore attempt, including when nothing
        // was saved.
        if (user == null && OnLogout != null) {
            OnLogout();
        }

        // Start up on a bot
        if (instance == null) {
            instance = new InstanceConfig {
                id = launchInstanceId,
                name = launchInstanceName
            };
        }

        speechHandler = FindObjectOfType<SpeechRecognitionHandler>();

        // Load Settings
        if (Application.isEditor) {
            deviceVoice = false;
        } else {
            deviceVoice = PlayerPrefs.GetInt("DeviceVoice", 0) == 1 ? true : false;
        }
        speak = PlayerPrefs.GetInt("Speak", 1) == 1 ? true : false;

        // The saved avatar choice indexes the AvatarHandler array; with nothing saved, index 0 is
        // used.
        avatar = FindObjectOfType<AvatarHandler>().avatars[PlayerPrefs.GetInt("avatar", 0)];
    }

    public ChatResponse SendChat(ChatViewHandler chatViewHandler, string message, bool offensive = false, bool correction = false) {
        ChatConfig config = new ChatConfig();
        config.instance = instance.id;
        config.speak = speak;
        // A null conversation asks for a new one, and the id returned in the response is stored
        // for the next turn.
        if (conversation != null) {
            config.conversation = conversation;
        }
        config.message = message;
        if (offensive) {
            config.offensive = true;
        }
        if (correction) {
            config.correction = true;
        }
        ChatResponse response = connection.Chat(config);
        conversation = response.conversation;
        Debug.Log(response.message);

        // Server speech is downloaded as WAV and raises the start event only once the clip
        // arrives. Device speech raises it right after TTS starts. With speak off, neither path
        // runs.
        if (speak && !BotLibreHandler.deviceVoice) {
            StartCoroutine(GetAudioClip(connection.FetchImage(response.speech).ToString()));
        } else if (speak && BotLibreHandler.deviceVoice) {
            GetSpeechHandler().StartTTS(chatViewHandler, response.message);
            if (OnStartSpeech != null) {
                OnStartSpeech();
            }
        }

        // Raised on every reply with the response's emote, even when speech is off.
        if (OnEmotionChange != null) {
            OnEmotionChange(response.emote);
        }

        return response;
    }

    /// <summary>
    /// Downloads a WAV from uri and passes the clip to listeners. It then raises the start event,
    /// waits the clip's length in seconds and raises the end event. On a network error it only logs
    /// the error, and neither speech event fires.
    /// </summary>
    IEnumerator GetAudioClip(string uri) {
        using (UnityWebRequest www = UnityWebRequestMultimedia.GetAudioClip(uri, AudioType.WAV)) {
            yield return www.SendWebRequest();

            if (www.isNetworkError) {
                Debug.Log(www.error);
            } else {
                AudioClip speechClip = DownloadHandlerAudioClip.GetContent(www);
                if (OnAudioClipReceived != null) {
                    OnAudioClipReceived(speechClip);
                }
                if (OnStartSpeech != null) {
                    OnStartSpeech();
                }
                yield return new WaitForSeconds(speechClip.length);
                if (OnEndSpeech != null) {
                    OnEndSpeech();
                }
            }
        }
    }

    /// <summary>
    /// Also plays local files, such as device TTS output passed in as a file URI.
    /// </summary>
    public void LoadAudioFile(string filename) {
        StartCoroutine(GetAudioClip(filename));
    }

    /// <summary>
    /// Stores the returned user name and token so a later Start can sign in without the password.
    /// Returns false and raises no event when Connect returns null.
    /// </summary>
    public bool Login(string username, string password) {
        UserConfig config = new UserConfig();
        config.user = username;
        config.password = password;
        if (connection.Connect(config) != null) {
            user = connection.User;
            PlayerPrefs.SetString("user", user.user);
            PlayerPrefs.SetString("token", user.token);
            PlayerPrefs.Save();
            if (OnLogin != null) {
                OnLogin();
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the user, the bot choice and the conversation together, and overwrites the stored
    /// login and token.
    /// </summary>
    public void Logout() {
        connection.Disconnect();
        user = null;
        instance = null;
        conversation = null;
        PlayerPrefs.SetString("user", null);
        PlayerPrefs.SetString("token", null);
        PlayerPrefs.Save();
        if (OnLogout != null) {
            OnLogout();
        }
    }

    public SpeechRecognitionHandler GetSpeechHandler() {
        // Repeats the scene lookup for as long as none has been found, so a handler that appears
        // after Start is still picked up.
        if (speechHandler == null) {
            speechHandler = FindObjectOfType<SpeechRecognitionHandler>();
        }
        return speechHandler;
    }

    /// <summary>
    /// Completion point for device speech: raises the end event that the server-audio path raises
    /// by itself after waiting.
    /// </summary>
    public void OnTTSEnded() {
        if (OnEndSpeech != null) {
            OnEndSpeech();
        }
    }
}
