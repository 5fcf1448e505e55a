/*
 * Creates a private bot from a typed name and description and a template picked from a dropdown,
 * then opens the view panel for the new bot. On start a coroutine asks the server connection for
 * the templates and fills the dropdown with their names right away. It then downloads each
 * template's avatar image in turn and rebuilds the options with name-and-image entries. Template
 * descriptions go into an array in the same order as the options, and OnTemplateChanged reads it
 * to show the selected template's text.
 */
using System.Collections.Generic;
using System;
using BotLibre.SDK.Server;
using UnityEngine.UI;
using BotLibre.SDK.Config;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class CreateBotMenuHandler : MenuHandler
{
    public InputField nameField;
    public InputField descriptionField;
    public Dropdown templateDropdown;
    public Button createButton;
    public Text templateDescriptionText;
    private List<InstanceConfig> templates;
    /// <summary>
    /// Same order as templates and the dropdown options, so entry i is the description of option i.
    /// </summary>
    private String[] templateDescriptions;

    private void Start()
    {
        StartCoroutine(LoadTemplates());
    }

    public void OnCreateButtonClicked() {
        InstanceConfig config = new InstanceConfig();
        config.name = nameField.text;
        config.description = descriptionField.text;
        // The template is sent by its displayed name text, not by an id.
        config.template = templateDropdown.options[templateDropdown.value].text;
        config.isPrivate = true;

        try
        {
            // The created bot becomes the current instance that other panels read; if Create
            // throws, the error popup is shown and this panel stays open.
            BotLibreHandler.instance = BotLibreHandler.connection.Create<InstanceConfig>(config);
            this.guiHandler.ShowViewWebMedium(BotLibreHandler.instance.id);
        }
        catch (Exception _e)
        {
            Debug.Log(_e.Message);
            this.guiHandler.ShowPopupPanel("Error", _e.Message);
        }
    }

    public override void OnBackButtonPressed() {
        this.guiHandler.ShowMainMenu();
    }

    private IEnumerator LoadTemplates() {
        templates = BotLibreHandler.connection.GetTemplates();
        templateDropdown.ClearOptions();

        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        templateDescriptions = new String[templates.Count];

        int count = 0;

        foreach(InstanceConfig config in templates)
        {
            options.Add(new Dropdown.OptionData(config.name));
            templateDescriptions[count++] = config.description;
        }

        // Names are shown at once so a template can be picked before any image arrives.
        templateDropdown.AddOptions(options);
        options = new List<Dropdown.OptionData>();

        foreach (InstanceConfig config in templates)
        {
            WWW www = new WWW(BotLibreHandler.connection.FetchImage(config.avatar).ToString());
            // Each yield waits for one download before starting the next, so five templates mean
            // five downloads in sequence.
            yield return www;

            Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));
            options.Add(new Dropdown.OptionData(config.name, sprite));
        }

        // Options are rebuilt in the same order as before, so descriptions still line up with
        // option indexes.
        templateDropdown.ClearOptions();
        templateDropdown.AddOptions(options);
    }

    //ChangeText to Match New Selected Template
    public void OnTemplateChanged()
    {
        // Markup tags are stripped from the stored description before it is displayed.
        templateDescriptionText.text = BotLibre.SDK.Util.Utils.StripTags(templateDescriptions[templateDropdown.value]);
    }
}
