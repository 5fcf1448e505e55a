/*
 * Fills a popup's title and message and, on OK, clears GUIHandler's popup flag and hides the
 * popup, so panel switches can run again.
 */
using UnityEngine;

using UnityEngine.UI;

public class PopupHandler : MonoBehaviour
{
    public Text titleText;
    public Text descriptionText;
    protected GUIHandler guiHandler;

    private void Awake()
    {
        guiHandler = GetComponentInParent<GUIHandler>();
    }

    public void Setup(string title, string description)
    {
        titleText.text = title;
        descriptionText.text = description;
    }

    public void OnOKButtonClicked()
    {
        // Without this call every later Show request in GUIHandler would be ignored.
        guiHandler.OnPopupClosed();
        gameObject.SetActive(false);
    }
}
