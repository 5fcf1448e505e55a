/*
 * Sends the typed username and password to BotLibreHandler.Instance.Login and returns to the main
 * menu on success. If Login throws, its message appears in an error popup and the panel stays. The
 * signup button carries the typed credentials over to the signup panel.
 */
using BotLibre.SDK.Server;
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoginMenuHandler : MenuHandler
{
    public InputField usernameField;
    public InputField passwordField;
    public GameObject loginButton;
    public GameObject signupButton;
    public void OnLoginButtonClicked()
    {
        try
        {
            BotLibreHandler.Instance.Login(usernameField.text, passwordField.text);
            // Reached only when Login did not throw.
            this.guiHandler.ShowMainMenu();
        } catch(Exception _e)
        {
            this.guiHandler.ShowPopupPanel("Error", _e.Message);
        }
    }

    public void OnSignupButtonClicked ()
    {
        this.guiHandler.ShowSignupMenu(usernameField.text, passwordField.text);
    }

    public override void OnBackButtonPressed ()
    {
        this.guiHandler.ShowMainMenu();
    }
}
