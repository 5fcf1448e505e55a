/*
 * Shows one bot's details. Setup fetches the bot by id and builds a rich-text summary with
 * TextMeshPro tags. It stores the result as the current instance, turns HTML links in the
 * description into clickable TextMeshPro links, and loads the avatar image in a coroutine.
 * Clicking a link opens its URL. The action button picks a chat avatar: first the bot's own saved
 * choice, then the bot's server avatar name if AvatarHandler.avatarMatches knows it, then the
 * global default. If none of these applies, the avatar selection panel opens.
 */
using BotLibre.SDK.Config;
using TMPro;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class ViewWebMediumHandler : MenuHandler, IPointerClickHandler
{
    public Image avatarImage;
    public TextMeshProUGUI detailsText;
    public TextMeshProUGUI descriptionText;
    public Button actionButton;
    private BotLibre.SDK.Config.WebMediumConfig config;

    public void Setup(string id)
    {
        InstanceConfig temp = new InstanceConfig();
        temp.id = id;
        // The lookup object carries only the id and the type "Bot".
        temp.type = "Bot";

        InstanceConfig config = BotLibreHandler.connection.Fetch<InstanceConfig>(temp);
        
        // The sprite tags refer to sprites named thumb_up, thumb_down and star in the text's
        // sprite asset; size percentages scale the name and category lines.
        detailsText.text = "<b><size=175%>" + config.name + "</size></b>\n<size=125%>" + config.categories + "</size>\n" + config.tags + "\n" + config.website + "\n" + config.license + "\nby "
                + config.creator + ", " + config.creationDate + "\n<sprite name=\"thumb_up\"> " + config.thumbsUp + " <sprite name=\"thumb_down\"> " + config.thumbsDown + " <sprite name=\"star\"> " + config.stars
                + "\n" + config.size + " objects\n" + config.rank + " rank, " + config.wins + " wins, " + config.losses + " losses\n" + config.Stats();

        // Chat, avatar selection and customization read this as the current bot.
        BotLibreHandler.instance = config;

        descriptionText.text = ConvertHyperlinks(config.description);
        actionButton.GetComponentInChildren<Text>().text = "Chat";

        StartCoroutine(LoadImage(config.avatar));
    }

    private IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(BotLibreHandler.connection.FetchImage(url).ToString());
        yield return www;

        // Pivot (0, 0) is the bottom-left corner; preserveAspect keeps the image's proportions in
        // the frame.
        avatarImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
        avatarImage.preserveAspect = true;
    }

    public void OnActionButtonClicked()
    {
        // Null when the bot has no avatar name; the second branch checks for that.
        string avatar = ((InstanceConfig)BotLibreHandler.instance).instanceAvatar;

        // The saved choice for this bot takes precedence over the server avatar and the global
        // default.
        if (PlayerPrefs.HasKey("avatar" + BotLibreHandler.instance.id))
        {
            BotLibreHandler.Instance.avatar = GameObject.FindObjectOfType<AvatarHandler>().avatars[PlayerPrefs.GetInt("avatar" + BotLibreHandler.instance.id)];
            this.guiHandler.ShowChatPanel();
        }
        else if (avatar != null && AvatarHandler.avatarMatches.ContainsKey(avatar))
        {
            BotLibreHandler.Instance.avatar = GameObject.FindObjectOfType<AvatarHandler>().avatars[AvatarHandler.avatarMatches[avatar]];
            this.guiHandler.ShowChatPanel();
        }
        else if (PlayerPrefs.HasKey("avatar"))
        {
            BotLibreHandler.Instance.avatar = GameObject.FindObjectOfType<AvatarHandler>().avatars[PlayerPrefs.GetInt("avatar")];
            this.guiHandler.ShowChatPanel();
        }
        else
        {
            this.guiHandler.ShowSelectAvatarPanel();
        }
    }

    public override void OnBackButtonPressed()
    {
        this.guiHandler.ShowBrowseMenu();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A null camera is what TextMeshPro uses for overlay canvases; the result is -1 when the
        // click hits no link.
        int linkClicked = TMP_TextUtilities.FindIntersectingLink(descriptionText, eventData.position, null);

        if (linkClicked >= 0)
        {
            TMP_LinkInfo linkInfo = descriptionText.textInfo.linkInfo[linkClicked];
            Debug.Log("Link Clicked: " + linkInfo.GetLinkID());
            // The link id is the href value left by ConvertHyperlinks.
            Application.OpenURL(linkInfo.GetLinkID());
        }
    }

    private static string ConvertHyperlinks(string text)
    {
        int startIndex = -1;
        int endIndex = -1;

        int lastIndex = 0;

        // Strips attributes between "<a" and "href": for <a target="_blank" href="x">, start 0 and
        // end 19 remove 16 characters from index 2, leaving <a href="x">.
        while ((startIndex = text.IndexOf("<a", lastIndex)) != -1)
        {
            if ((endIndex = text.IndexOf("href", lastIndex)) == -1)
            {
                break;
            }

            text = text.Remove(startIndex + 2, endIndex - (startIndex + 3));
            lastIndex = endIndex + 1;
        }

        // Links are swapped to brackets so StripTags keeps them, then restored.
        text = text.Replace("<a href", "[a href").Replace("</a>", "[/a]");
        text = BotLibre.SDK.Util.Utils.StripTags(text);
        text = text.Replace("[a href", "<a href").Replace("[/a]", "</a>");
        // Example: <a href="x">y</a> becomes <color="blue"><link="x">y</link></color>, giving link
        // id x.
        text = text.Replace("<a href", "<color=\"blue\"><link").Replace("</a>", "</link></color>");

        return text;
    }
}
