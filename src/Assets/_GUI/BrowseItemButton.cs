/*
 * One list entry for a browsed bot. Setup fills its texts and icon, stores the bot id and the
 * menu, and wires the click so it reports that id back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using BotLibre.SDK.Util;

public class BrowseItemButton : MonoBehaviour {

    public Button button;
    public Text nameText;
    public Text descriptionText;
    public Text statsText;
    public Image iconImage;

    private BrowseMenuHandler browseMenu;
    private string id;

    public void Setup(BrowseMenuHandler browseMenu, string name, string description, string stats, Sprite icon, string id) {
        this.browseMenu = browseMenu;
        nameText.text = name;
        descriptionText.text = Utils.StripTags(description);
        statsText.text = stats;
        iconImage.sprite = icon;
        iconImage.preserveAspect = true;
        this.id = id;

        button.onClick.AddListener(HandleClick);
    }

    /// <summary>
    /// Lets the menu decide what opening a bot means; the button only supplies the id it was given.
    /// </summary>
    public void HandleClick() {
        browseMenu.OnInstanceButtonClicked(id);
    }
}
