// Builds in code the scene that Unity would load: the canvas with its panels and popups, the bot, avatars, camera and background.
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder {
    // The control a click needs on screen (active and interactable), by "Handler.Method".
    public static Dictionary<string, GameObject> clickGuards = new Dictionary<string, GameObject>();

    public static void Build() {
        // The guards are cleared so that a rebuild from Start holds only this scene's controls.
        clickGuards.Clear();
        new GameObject("BotLibre").AddComponent<BotLibreHandler>();
        AvatarHandler avatarHandler = new GameObject("Avatars").AddComponent<AvatarHandler>();
        // All three avatars start inactive. Only Bot gets customization, and index 0 is the avatar
        // the edit panel works on.
        avatarHandler.avatars = new GameObject[] { Avatar("Bot", avatarHandler.transform, true), Avatar("Julie", avatarHandler.transform, false), Avatar("Eddie", avatarHandler.transform, false) };
        GameObject cameraObject = new GameObject("Camera");
        // The position is set before TouchCamera is added, so the start pose that its Awake saves
        // for Reset is (0,1.5,-3).
        cameraObject.transform.position = new Vector3(0, 1.5f, -3);
        cameraObject.AddComponent<Camera>();
        TouchCamera touchCamera = cameraObject.AddComponent<TouchCamera>();
        touchCamera.pivot = new Vector3(0, 1, 0);
        new GameObject("Speech").AddComponent<SpeechRecognitionHandler>();
        GameObject background = new GameObject("Background");
        Add<Renderer>("Floor", background.transform);
        // The background, with its Floor renderer, starts hidden and is handed to the chat handler
        // below.
        background.SetActive(false);

        GUIHandler gui = new GameObject("Canvas").AddComponent<GUIHandler>();
        // The prefab holder has no parent and is inactive, so the browse item template under it
        // does not show on screen.
        Transform prefabs = Child("Prefabs", null, false).transform;

        // The main menu is the only panel that starts active.
        MainMenuHandler main = Panel<MainMenuHandler>(gui, "mainMenuPanel", true);
        // Guarded buttons make App.Click refuse the login or logout handler while that button is
        // hidden.
        main.loginButton = Guard(main, "OnClickedLoginButton", Child("loginButton", main.transform, true));
        main.logoutButton = Guard(main, "OnClickedLogoutButton", Child("logoutButton", main.transform, true));
        main.browseButton = Child("browseButton", main.transform, true);
        main.createButton = Child("createButton", main.transform, true);
        main.menuDropDown = Options(Add<Dropdown>("menuDropDown", main.transform), "Log in", "Sign up", "Log out", "Website");
        foreach (Dropdown.OptionData option in main.menuDropDown.options) {
            // One Toggle per option, in option order, named "Item <text>". App.Set checks these by
            // index for interactable.
            Add<Toggle>("Item " + option.text, main.menuDropDown.transform);
        }

        LoginMenuHandler login = Panel<LoginMenuHandler>(gui, "loginMenuPanel", false);
        Fields(login);

        SignupMenuHandler signup = Panel<SignupMenuHandler>(gui, "signupMenuPanel", false);
        Fields(signup);
        // The months are added after Fields has created the dropdown.
        Options(signup.monthDropdown, "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December");
        signup.signupButton.interactable = false;
        // The sign-up button starts non-interactable, and this guard makes a click on the sign-up
        // handler fail until it is enabled.
        Guard(signup, "OnSignUpButtonClicked", signup.signupButton.gameObject);
        signup.monthDropdown.onValueChanged.AddListener(v => signup.OnMonthValueChanged());
        // A change to the month or the year calls the same handler.
        signup.yearDropdown.onValueChanged.AddListener(v => signup.OnMonthValueChanged());
        signup.termsToggle.onValueChanged.AddListener(v => signup.OnTermsToggleValueChanged());

        BrowseMenuHandler browse = Panel<BrowseMenuHandler>(gui, "browseMenuPanel", false);
        browse.browseItemButtonPrefab = Child("BrowseItemButton", prefabs, true);
        // The prefab is assigned and filled before Fields(browse), so Fields skips that field
        // because it is no longer null.
        Fields(browse.browseItemButtonPrefab.AddComponent<BrowseItemButton>());
        Fields(browse);
        Options(browse.menuDropDown, "My Bots", "Search");
        // The page buttons are GameObjects created by Fields(browse). Their guards refuse page
        // clicks while they are hidden.
        Guard(browse, "OnNextPageButtonClicked", browse.nextPageButton);
        Guard(browse, "OnPreviousPageButtonClicked", browse.previousPageButton);

        CreateBotMenuHandler create = Panel<CreateBotMenuHandler>(gui, "createBotMenuPanel", false);
        Fields(create);
        create.templateDropdown.onValueChanged.AddListener(v => create.OnTemplateChanged());

        ViewWebMediumHandler view = Panel<ViewWebMediumHandler>(gui, "viewWebMediumPanel", false);
        Fields(view);
        // The action button gets a Text child under its own object.
        Add<Text>("Text", view.actionButton.transform);

        ChatViewHandler chat = Panel<ChatViewHandler>(gui, "chatPanel", false);
        chat.touchCamera = touchCamera;
        // Both are set before Fields, which fills only null fields and never TouchCamera fields.
        chat.background = background;
        Fields(chat);
        foreach (Button button in new Button[] { chat.panButton, chat.rotateButton, chat.zoomButton, chat.centerButton }) {
            // Each camera-mode button is given an Image as its image.
            button.image = button.gameObject.AddComponent<Image>();
        }
        chat.lightBackgroundColor = chat.lightFloorColor = Color.white;
        chat.darkBackgroundColor = chat.darkFloorColor = Color.black;
        Options(chat.menuDropdown, "Device Voice", "Switch Avatar", "Customize Avatar", "Dark Background");
        chat.menuDropdown.onValueChanged.AddListener(v => chat.OnMenuItemSelected());

        SelectAvatarMenuHandler select = Panel<SelectAvatarMenuHandler>(gui, "selectAvatarPanel", false);
        Fields(select);
        Options(select.avatarDropdown, "Bot", "Julie", "Eddie");
        // The select panel uses the same avatar array as AvatarHandler.
        select.avatars = avatarHandler.avatars;

        EditAvatarHandler edit = Panel<EditAvatarHandler>(gui, "editAvatarPanel", false);
        edit.avatar = avatarHandler.avatars[0];
        Fields(edit);
        // This is set after Fields, so it replaces whatever Fields gave the field with the
        // avatar's own mesh.
        edit.meshRenderer = edit.avatar.GetComponent<ModelController>().skinnedMesh;
        // Fields leaves TouchCamera fields alone, so the camera stays null until it is assigned
        // here.
        edit.camera = touchCamera;
        edit.blendshapeSlider.onValueChanged.AddListener(v => edit.OnSliderChanged());

        CustomizeAvatarMenuHandler customize = Panel<CustomizeAvatarMenuHandler>(gui, "customizeAvatarPanel", false);
        Fields(customize);
        customize.camera = touchCamera;
        customize.blendshapeDropdown.onValueChanged.AddListener(v => customize.OnBlendshapeDropdownChanged());
        customize.blendshapeSlider.onValueChanged.AddListener(v => customize.OnSliderChanged());
        customize.groupDropdown.onValueChanged.AddListener(v => customize.OnGroupDropdownChanged());
        customize.selectionDropdown.onValueChanged.AddListener(v => customize.OnSelectedOptionDropdownChanged());

        Fields(Panel<PopupHandler>(gui, "popupPanel", false));
        Fields(Panel<PopupInputFieldHandler>(gui, "popupInputFieldPanel", false));
    }

    // An avatar as the Avatar-v4 prefabs hold it: mesh with blendshapes, audio, animator, emotions.
    private static GameObject Avatar(string name, Transform parent, bool customizable) {
        // The blendshape indices are 0 Smile, 1 Frown, 2 Blink and 3 Nose. The emotions below
        // refer to them by index.
        GameObject avatar = Child(name, parent, false);
        ModelController model = avatar.AddComponent<ModelController>();
        avatar.AddComponent<AudioSource>();
        avatar.AddComponent<Animator>();
        model.skinnedMesh = avatar.AddComponent<SkinnedMeshRenderer>();
        model.skinnedMesh.sharedMesh = new Mesh();
        model.skinnedMesh.sharedMesh.blendShapeNames.AddRange(new string[] { "Smile", "Frown", "Blink", "Nose" });
        model.emotions = new Emotion[] {
            new Emotion { emotion = "HAPPY", useBlendShape = true, blendShapeIndex = 0, blendShapeAmount = 100, blendShapeTime = 2, useAnimationTrigger = true, animationTrigger = "Happy" },
            new Emotion { emotion = "SAD", useBlendShape = true, blendShapeIndex = 1, blendShapeAmount = 80, blendShapeTime = 2, useAnimationBool = true, animationBool = "Sad", animationBoolTime = 2 },
            new Emotion { emotion = "LOVE", useAnimationTrigger = true, animationTrigger = "Love" }
        };
        if (customizable) {
            AvatarCustomization customization = avatar.AddComponent<AvatarCustomization>();
            customization.blendshapes = new AvatarBlendshape[] {
                new AvatarBlendshape { blendshapeName = "Nose", displayName = "Nose size" },
                new AvatarBlendshape { blendshapeName = "Smile", displayName = "Smile" }
            };
            // Each set's first object starts active and the rest inactive.
            customization.objectSets = new AvatarObjectSet[] { ObjectSet("Hair", avatar, "Short", "Long"), ObjectSet("Glasses", avatar, "None", "Round") };
        }
        return avatar;
    }

    private static AvatarObjectSet ObjectSet(string name, GameObject avatar, params string[] objects) {
        AvatarObjectSet set = new AvatarObjectSet { name = name, objects = new AvatarObject[objects.Length] };
        for (int i = 0; i < objects.Length; i++) {
            // Children are named "<set> <option>". Example: Hair gives an active "Hair Short" and
            // an inactive "Hair Long".
            set.objects[i] = new AvatarObject { name = objects[i], gameObjects = new GameObject[] { Child(name + " " + objects[i], avatar.transform, i == 0) } };
        }
        return set;
    }

    private static T Panel<T>(GUIHandler gui, string field, bool active) where T : Component {
        GameObject panel = Child(field, gui.transform, active);
        // The panel field must be a public field of GUIHandler with this name. App.Describe reads
        // these fields back to list open panels.
        typeof(GUIHandler).GetField(field).SetValue(gui, panel);
        return panel.AddComponent<T>();
    }

    // Each public control field of the handler gets its own child object, named as the field.
    private static void Fields(Component handler) {
        // Fields already set by the caller are kept. Sprites are given a new Sprite named after
        // the field, and other MonoBehaviours are added on a child named after the field. Fields
        // of other types are left untouched.
        foreach (FieldInfo field in handler.GetType().GetFields()) {
            if (field.GetValue(handler) != null) {
                continue;
            } else if (field.FieldType == typeof(GameObject)) {
                field.SetValue(handler, Child(field.Name, handler.transform, true));
            } else if (field.FieldType == typeof(Transform)) {
                field.SetValue(handler, Child(field.Name, handler.transform, true).transform);
            } else if (field.FieldType == typeof(Sprite)) {
                field.SetValue(handler, new Sprite { name = field.Name });
            } else if (typeof(MonoBehaviour).IsAssignableFrom(field.FieldType) && field.FieldType != typeof(TouchCamera)) {
                GameObject child = Child(field.Name, handler.transform, true);
                field.SetValue(handler, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(field.FieldType).Invoke(child, null));
            }
        }
    }

    private static GameObject Guard(Component handler, string method, GameObject control) {
        // The key is "<TypeName>.<Method>", the same form as an App.Click target.
        clickGuards[handler.GetType().Name + "." + method] = control;
        return control;
    }

    private static Dropdown Options(Dropdown dropdown, params string[] options) {
        // The options are appended after any that are already there.
        dropdown.AddOptions(new List<string>(options));
        return dropdown;
    }

    private static GameObject Child(string name, Transform parent, bool active) {
        GameObject child = new GameObject(name);
        // Activity is set before parenting. A null parent leaves the object at the root.
        child.SetActive(active);
        if (parent != null) {
            child.transform.SetParent(parent);
        }
        return child;
    }

    private static T Add<T>(string name, Transform parent) where T : Component {
        return Child(name, parent, true).AddComponent<T>();
    }
}
