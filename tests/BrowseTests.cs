/*
 * Covers the browse list with paging, the My Bots and search filters, the bot detail view with its
 * links, and the avatar picked when Chat is pressed. Bots 165 to 168 are opened by id from the
 * server's seed data.
 */
using System.Linq;
using BotLibre.SDK;
using BotLibre.SDK.Config;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Browse, view a bot, the Chat button's avatar.
public class BrowseTests : SceneTest {
    [Fact]
    public void BrowsePagesMyBotsSearchAndOpen() {
        SignUp();
        // 57 private bots give the signed-up user more than one page of My Bots results.
        for (int i = 0; i < 57; i++) {
            BotLibreHandler.connection.Create(new InstanceConfig { name = "Mine " + i, template = "Basic Bot", isPrivate = true });
        }
        Assert.Contains("iconImage: sprite 64x64", Do("click MainMenuHandler.OnClickedBrowseButton"));
        Do("set BrowseMenuHandler.menuDropDown Search", "click BrowseMenuHandler.OnMenuItemSelected", "set BrowseMenuHandler.menuDropDown My Bots", "click BrowseMenuHandler.OnMenuItemSelected");
        // The first page holds 56 of the 57, so the next page must show only Mine 56, with Next
        // then disabled.
        Assert.Equal(56, BotLibreHandler.instances.Count);
        Assert.Contains("nameText: Mine 56", Do("click BrowseMenuHandler.OnNextPageButtonClicked"));
        Assert.Contains("not enabled", Do("click BrowseMenuHandler.OnNextPageButtonClicked"));
        // Reopening browse starts again on page one, where Previous is disabled.
        Assert.Contains("not enabled: BrowseMenuHandler.OnPreviousPageButtonClicked", Do("key escape", "key escape", "click MainMenuHandler.OnClickedBrowseButton", "click BrowseMenuHandler.OnPreviousPageButtonClicked"));
        Do("click BrowseMenuHandler.OnSearchButtonClicked", "set PopupInputFieldHandler.inputField julie", "click PopupInputFieldHandler.OnOKButtonClicked");
        // The lower-case query "julie" must find exactly one bot, Julie.
        Assert.Equal("Julie", BotLibreHandler.instances.Single().name);
        Assert.Contains("[viewWebMediumPanel]", Do("click BrowseItemButton.HandleClick"));
    }

    [Fact]
    public void ViewShowsDetailsPictureAndTappableLinks() {
        string screen = Do("click MainMenuHandler.OnClickedBrowseButton", "click BrowseMenuHandler.OnInstanceButtonClicked 165");
        Assert.Contains("<b><size=175%>Brain Bot</size></b>", screen);
        // Connect counts appear as total, today, week and month.
        Assert.Contains("5400 connects, 20 today, 140 week, 600 month", screen);
        Assert.Contains("avatarImage: sprite 64x64", screen);
        Assert.Contains("See <color=\"blue\"><link=\"https://www.botlibre.com/help\">help</link></color>.", screen);
        // "link 0" taps the first link in the description text.
        Assert.Contains("OpenURL https://www.botlibre.com/help", Do("link 0"));
    }

    [Fact]
    public void ChatButtonChoosesTheAvatar() {
        OpenChat("166");
        // Bot 166 opens straight into chat with the Julie avatar, whereas 168 first shows the
        // avatar chooser.
        Assert.Equal("Julie", BotLibreHandler.Instance.avatar.name);
        Do("key escape", "key escape");
        Assert.Contains("[selectAvatarPanel]", OpenChat("168"));
        Do("set SelectAvatarMenuHandler.avatarDropdown Eddie", "click SelectAvatarMenuHandler.OnSelectButtonClicked");
        Assert.True(BotLibreHandler.Instance.avatar.activeSelf);
        // The choice is saved per bot under "avatar" plus the id: Eddie is stored as 2, and button
        // 0, Bot, later stores 0.
        Assert.Equal(2, PlayerPrefs.GetInt("avatar168"));
        Assert.Contains("avatar Eddie", Do("key escape", "key escape", "click BrowseMenuHandler.OnInstanceButtonClicked 168", "click ViewWebMediumHandler.OnActionButtonClicked"));
        Do("set ChatViewHandler.menuDropdown Switch Avatar", "click SelectAvatarMenuHandler.OnAvatarButtonClicked 0");
        Assert.Equal("Bot", BotLibreHandler.Instance.avatar.name);
        Assert.Equal(0, PlayerPrefs.GetInt("avatar168"));
    }
}
