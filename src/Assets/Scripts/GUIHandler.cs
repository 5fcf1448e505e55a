/*
 * Switches between full-screen menu panels and shows popups on top of them. Each Show method
 * returns at once while a popup is open. Otherwise it starts DelaySwitch, which waits 0.2 seconds,
 * turns on the target panel, turns off every other registered panel and then runs an optional
 * callback. Callbacks hand data such as signup credentials or a bot id to a panel after it is
 * active. Popups are not in the panel list. Opening one sets popupOpened, which blocks every Show
 * call, including another popup, until its handler calls OnPopupClosed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIHandler : MonoBehaviour
{
    public GameObject mainMenuPanel;
    public GameObject loginMenuPanel;
    public GameObject signupMenuPanel;
    public GameObject browseMenuPanel;
    public GameObject createBotMenuPanel;
    public GameObject viewWebMediumPanel;
    public GameObject chatPanel;
    public GameObject selectAvatarPanel;
    public GameObject editAvatarPanel;
    public GameObject customizeAvatarPanel;
    public GameObject popupPanel;
    public GameObject popupInputFieldPanel;
    /// <summary>
    /// True from the moment a popup is shown until OnPopupClosed runs; while it is true, every Show
    /// method does nothing.
    /// </summary>
    bool popupOpened = false;
    /// <summary>
    /// Seconds DelaySwitch waits before switching panels.
    /// </summary>
    private const float delayTime = 0.2f;
    private List<GameObject> guiPanels;

    void Start()
    {

        // Popups are left out of this list, so switching panels never hides an open popup.
        guiPanels = new List<GameObject>();
        guiPanels.Add(mainMenuPanel);
        guiPanels.Add(loginMenuPanel);
        guiPanels.Add(signupMenuPanel);
        guiPanels.Add(browseMenuPanel);
        guiPanels.Add(createBotMenuPanel);
        guiPanels.Add(viewWebMediumPanel);
        guiPanels.Add(chatPanel);
        guiPanels.Add(selectAvatarPanel);
        guiPanels.Add(editAvatarPanel);
        guiPanels.Add(customizeAvatarPanel);

        Screen.fullScreen = false;
    }

    public void ShowMainMenu(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(mainMenuPanel, delay));
    }

    public void ShowLoginMenu(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(loginMenuPanel, delay));
    }

    public void ShowSignupMenu(string username, string password, bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        // Setup runs only after the signup panel has been activated, so the credentials are
        // written once the switch is done.
        StartCoroutine(DelaySwitch(signupMenuPanel, delay, () => {
            signupMenuPanel.GetComponent<SignupMenuHandler>().Setup(username, password);
        }));
    }

    public void ShowBrowseMenu(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(browseMenuPanel, delay));
    }

    public void ShowCreateBotMenu(bool delay = false)
    {
        if (!CheckPopup()) 
        {
            return;
        }

        StartCoroutine(DelaySwitch(createBotMenuPanel, delay));
    }

    public void ShowViewWebMedium(String id, bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        // The view panel receives the bot id only after it is active; its Setup then fetches and
        // shows that bot.
        StartCoroutine(DelaySwitch(viewWebMediumPanel, delay, () => {
            viewWebMediumPanel.GetComponent<ViewWebMediumHandler>().Setup(id);
        }));
    }

    public void ShowChatPanel(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(chatPanel, delay));
    }

    public void ShowSelectAvatarPanel(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(selectAvatarPanel, delay));
    }

    public void ShowEditAvatarPanel(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(editAvatarPanel, delay));
    }

    public void ShowCustomizeAvatarPanel(bool delay = false)
    {
        if (!CheckPopup())
        {
            return;
        }

        StartCoroutine(DelaySwitch(customizeAvatarPanel, delay));
    }

    public void ShowPopupPanel(string title, string description)
    {
        if (!CheckPopup())
        {
            return;
        }

        // The flag is set before the popup appears, so any Show call made meanwhile is ignored.
        popupOpened = true;
        popupPanel.SetActive(true);
        popupPanel.GetComponent<PopupHandler>().Setup(title, description);
    }

    public void ShowPopupInputFieldPanel(string title, string description, string prompt)
    {
        if (!CheckPopup())
        {
            return;
        }

        popupOpened = true;
        popupInputFieldPanel.SetActive(true);
        popupInputFieldPanel.GetComponent<PopupInputFieldHandler>().Setup(title, description, prompt);
    }

    public IEnumerator DelaySwitch(GameObject toActivate, bool delay, Action onFinished = null)
    {
        // A switch already started still completes after this wait, even if a popup opens in the
        // meantime.
        yield return new WaitForSeconds(delayTime);

        foreach (GameObject panel in guiPanels)
        {
            // Exactly one panel stays active when the target is in the list; a target not in the
            // list leaves every panel hidden.
            if (panel.Equals(toActivate))
            {
                panel.SetActive(true);
            } else
            {
                panel.SetActive(false);
            }
        }

        if (onFinished != null)
        {
            onFinished();
        }
    }

    public void OnPopupClosed()
    {
        popupOpened = false;
    }

    /// <summary>
    /// True means no popup is open and a Show call may proceed.
    /// </summary>
    bool CheckPopup()
    {
        return !popupOpened;
    }
}
