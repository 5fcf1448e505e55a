/*
 * Popup with a text field. OK raises the static finish event with the typed text, and Escape
 * raises the cancel event. Either way the field is cleared, GUIHandler's popup flag is reset and
 * the popup hides itself. The events are static, so listeners subscribe without holding a
 * reference to the popup.
 */
using UnityEngine;

using UnityEngine.UI;

public class PopupInputFieldHandler : MonoBehaviour
{
    public Text titleText;
    public Text descriptionText;
    public InputField inputField;
    public Text inputFieldPlaceholderText;
    protected GUIHandler guiHandler;

    public delegate void PopupInputFieldFinishAction (string result);
    /// <summary>
    /// Null while nobody is subscribed, hence the checks before it is raised.
    /// </summary>
    public static event PopupInputFieldFinishAction OnPopupInputFieldFinishAction;

    public delegate void PopupInputFieldCancelAction ();
    public static event PopupInputFieldCancelAction OnPopupInputFieldCancelAction;

    private void Awake()
    {
        guiHandler = GetComponentInParent<GUIHandler>();
    }

    public void Setup(string title, string description, string inputFieldPrompt)
    {
        titleText.text = title;
        descriptionText.text = description;
        inputFieldPlaceholderText.text = inputFieldPrompt;
    }

    /// <summary>
    /// Handles Escape itself because this class does not derive from MenuHandler.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPressed();
        }
    }

    public void OnOKButtonClicked()
    {
        if (OnPopupInputFieldFinishAction != null) OnPopupInputFieldFinishAction(inputField.text);
        // Cleared after the event, so subscribers read the text first and the next popup starts
        // empty.
        inputField.text = string.Empty;
        guiHandler.OnPopupClosed();
        gameObject.SetActive(false);
    }

    public void OnBackButtonPressed() {
        // Cancel passes no text; listeners only learn that the popup was dismissed.
        if (OnPopupInputFieldCancelAction != null) OnPopupInputFieldCancelAction();
        inputField.text = string.Empty;
        guiHandler.OnPopupClosed();
        gameObject.SetActive(false);
    }
}
