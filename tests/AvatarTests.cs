/*
 * Exercises the avatar screens: creating a bot from a template, customising blendshapes and object
 * groups and keeping them across a restart, stepping through blendshapes in the editor, and the
 * back key on each panel. Screen text returned by Do is matched by substring, so each assertion
 * pins one labelled field or a panel marker such as [viewWebMediumPanel].
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Create a bot, customise and edit the avatar, back on every panel.
public class AvatarTests : SceneTest {
    [Fact]
    public void CreateBotFromTemplateThenViewIt() {
        SignUp();
        string screen = Do("click MainMenuHandler.OnClickedCreateButton");
        // Both templates must be listed, each with its icon size, before one is chosen.
        Assert.Contains("templateDropdown: *Basic Bot (sprite 64x64) | Friendly Bot (sprite 64x64)", screen);
        Assert.Contains("templateDescriptionText: A cheerful bot. Details", Do("set CreateBotMenuHandler.templateDropdown Friendly Bot"));
        // Creating with an empty name must fail with the server's message before the name is
        // filled in.
        Assert.Contains("descriptionText: Missing bot name", Do("click CreateBotMenuHandler.OnCreateButtonClicked"));
        screen = Do("click PopupHandler.OnOKButtonClicked", "set CreateBotMenuHandler.nameField Pal", "click CreateBotMenuHandler.OnCreateButtonClicked");
        Assert.Contains("<b><size=175%>Pal</size></b>", screen);
        // The new bot must be private and keep its template name, read through the InstanceConfig
        // cast.
        Assert.True(BotLibreHandler.instance.isPrivate);
        Assert.Equal("Friendly Bot", ((BotLibre.SDK.Config.InstanceConfig)BotLibreHandler.instance).template);
    }

    [Fact]
    public void CustomizedAvatarIsSavedAndLoadedOnStart() {
        OpenChat("165");
        // Only Smile and the Glasses group are changed, but show lists every blendshape and group,
        // so the untouched values (0 weights, Hair Short) are pinned too.
        Do("set ChatViewHandler.menuDropdown Customize Avatar", "set CustomizeAvatarMenuHandler.blendshapeDropdown Smile", "set CustomizeAvatarMenuHandler.blendshapeSlider 40",
            "set CustomizeAvatarMenuHandler.groupDropdown Glasses", "set CustomizeAvatarMenuHandler.selectionDropdown Round");
        Assert.Contains("avatar Bot: blendshapes Smile=40 Frown=0 Blink=0 Nose=0; objects Hair Short Glasses Round", Do("show"));
        // Saving returns to the bot view, and the restart afterwards shows the customisation was
        // stored rather than only held in the scene.
        Assert.Contains("[viewWebMediumPanel]", Do("click CustomizeAvatarMenuHandler.OnSaveButtonClicked"));
        App.Start(TestServer.Root);
        Assert.Contains("avatar Bot: blendshapes Smile=40 Frown=0 Blink=0 Nose=0; objects Hair Short Glasses Round", OpenChat("165"));
    }

    [Fact]
    public void EditAvatarStepsThroughBlendshapesAndSetsWeights() {
        Do("click GUIHandler.ShowEditAvatarPanel");
        // Prev from the first blendshape wraps to index 3, Nose, the last of the four named above.
        Assert.Contains("blendshapeNameText: 3: Nose", Do("click EditAvatarHandler.OnPrevButtonClicked"));
        // Nose gets 70, then Next moves to another blendshape, whose slider shows its own weight,
        // 0.
        Do("set EditAvatarHandler.blendshapeSlider 70", "click EditAvatarHandler.OnNextButtonClicked");
        Assert.Contains("blendshapeSlider: 0", Do("show"));
        Assert.Contains("blendshapeSlider: 70", Do("click EditAvatarHandler.OnPrevButtonClicked"));
        // The weight must reach the mesh itself, not only the slider.
        Assert.Equal(70, Find<EditAvatarHandler>().meshRenderer.GetBlendShapeWeight(3));
    }

    [Fact]
    public void EscapeGoesBackFromEveryPanel() {
        // Each row holds the command that opens a panel, the marker that panel shows, and the
        // marker expected after one escape.
        string[][] steps = {
            new[] { "click MainMenuHandler.OnClickedLoginButton", "[loginMenuPanel]", "[mainMenuPanel]" },
            new[] { "click MainMenuHandler.OnClickedBrowseButton", "[browseMenuPanel]", "[mainMenuPanel]" },
            new[] { "click GUIHandler.ShowSignupMenu", "[signupMenuPanel]", "[loginMenuPanel]" },
            new[] { "click GUIHandler.ShowCreateBotMenu", "[createBotMenuPanel]", "[mainMenuPanel]" },
            new[] { "click GUIHandler.ShowEditAvatarPanel", "[editAvatarPanel]", "[mainMenuPanel]" },
            new[] { "click GUIHandler.ShowViewWebMedium 165", "[viewWebMediumPanel]", "[browseMenuPanel]" },
            new[] { "click GUIHandler.ShowChatPanel", "[chatPanel]", "[viewWebMediumPanel]" },
            new[] { "click GUIHandler.ShowSelectAvatarPanel", "[selectAvatarPanel]", "[viewWebMediumPanel]" },
            new[] { "click GUIHandler.ShowCustomizeAvatarPanel", "[customizeAvatarPanel]", "[viewWebMediumPanel]" }
        };
        foreach (string[] step in steps) {
            Assert.Contains(step[1], Do(step[0]));
            Assert.Contains(step[2], Do("key escape"));
        }
        // Once back on the main menu, further escapes must do nothing, so only the last of the
        // three outputs is checked.
        Assert.Equal("(no change)", Do("key escape", "key escape", "key escape").Split('\n').Last());
    }
}
