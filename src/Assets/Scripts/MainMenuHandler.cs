/*
 * Keeps the main menu in step with the login state. While enabled it subscribes to
 * BotLibreHandler's login and logout events, and it applies the current state once each time it is
 * enabled. Button clicks and a dropdown menu lead to other panels, and creating a bot requires a
 * signed-in user. The dropdown items are, in order, login, signup, logout and the website. When
 * the menu is opened, their toggles are enabled or disabled to match the login state.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuHandler : MenuHandler
{
    public GameObject loginButton, logoutButton, browseButton, createButton;
    public Dropdown menuDropDown;

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a hidden menu never reacts, and
        // re-enabling never adds a handler twice.
        BotLibreHandler.OnLogin += OnLoggedIn;
        BotLibreHandler.OnLogout += OnLoggedOut;

        // The events only report changes, so the current state is applied directly.
        if (BotLibreHandler.user != null)
        {
            OnLoggedIn();
        } else
        {
            OnLoggedOut();
        }
    }

    void OnDisable()
    {
        BotLibreHandler.OnLogin -= OnLoggedIn;
        BotLibreHandler.OnLogout -= OnLoggedOut;
    }

    public void OnClickedLoginButton()
    {
        this.guiHandler.ShowLoginMenu();
    }

    public void OnClickedLogoutButton()
    {
        BotLibreHandler.Instance.Logout();
    }

    public void OnClickedBrowseButton()
    {
        this.guiHandler.ShowBrowseMenu();
    }

    public void OnClickedCreateButton()
    {
        if (BotLibreHandler.user == null)
        {
            // The switch to login happens after GUIHandler's delay, but the popup shows at once;
            // the switch already started still completes under the popup.
            this.guiHandler.ShowLoginMenu();
            this.guiHandler.ShowPopupPanel("Error", "You must sign in first.");
            return;
        }

        this.guiHandler.ShowCreateBotMenu();
    }

    public void OnLoggedIn()
    {
        loginButton.gameObject.SetActive(false);
        logoutButton.gameObject.SetActive(true);
    }

    public void OnLoggedOut()
    {
        loginButton.gameObject.SetActive(true);
        logoutButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Escape does nothing on the main menu.
    /// </summary>
    public override void OnBackButtonPressed()
    {
        
    }

    public void OnMenuClicked () {
        // The first three toggles are assumed to be the login, signup and logout items, in that
        // order.
        var menuToggles = menuDropDown.transform.GetComponentsInChildren<Toggle>();

        // Signed out: login and signup are enabled and logout is disabled; signed in, the reverse.
        // The fourth item is never changed.
        if (BotLibreHandler.user == null)
        {
            menuToggles[0].interactable = true;
            menuToggles[1].interactable = true;
            menuToggles[2].interactable = false;
        } else
        {
            menuToggles[0].interactable = false;
            menuToggles[1].interactable = false;
            menuToggles[2].interactable = true;
        }
    }

    public void OnMenuItemSelected (BaseEventData data) {
        // Events whose selected object has a Toggle are ignored; only other selections act on the
        // dropdown value.
        if (data.selectedObject.GetComponent<Toggle>() != null)
        {
            return;
        }

        switch (menuDropDown.value)
        {
            case 0:
                OnClickedLoginButton();
                break;
            case 1:
                // Signup opens with empty fields, unlike the login panel's signup button, which
                // passes the typed credentials.
                this.guiHandler.ShowSignupMenu(string.Empty, string.Empty);
                break;
            case 2:
                OnClickedLogoutButton();
                break;
            case 3:
                Application.OpenURL("https://www.botlibre.com");
                break;
        }
    }
}
