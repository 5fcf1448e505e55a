/*
 * Sets the chosen avatar from AvatarHandler's list as BotLibreHandler's avatar. It saves the
 * choice as the global default and, when a bot is selected, as that bot's own choice, then opens
 * chat.
 */
using UnityEngine.UI;
using UnityEngine;
using BotLibre.SDK.Server;

public class SelectAvatarMenuHandler : MenuHandler
{
    public Dropdown avatarDropdown;
    public GameObject[] avatars;

    public void OnSelectButtonClicked()
    {
        OnAvatarButtonClicked(avatarDropdown.value);
    }

    public override void OnBackButtonPressed()
    {
        this.guiHandler.ShowViewWebMedium(BotLibreHandler.instance.id);
    }

    public void OnAvatarButtonClicked(int avatar)
    {
        BotLibreHandler.Instance.avatar = GameObject.FindObjectOfType<AvatarHandler>().avatars[avatar];
        // The "avatar" key is the default that the view panel uses when a bot has no saved choice
        // of its own.
        PlayerPrefs.SetInt("avatar", avatar);

        // The per-bot key, "avatar" plus the bot id, is written only when a bot is selected.
        if (BotLibreHandler.instance != null)
        {
            PlayerPrefs.SetInt("avatar" + BotLibreHandler.instance.id, avatar);
        }

        PlayerPrefs.Save();

        this.guiHandler.ShowChatPanel();
    }
}
