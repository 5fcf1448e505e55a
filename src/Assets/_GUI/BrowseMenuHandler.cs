/*
 * Pages through Bot Libre bots and shows each as a button with its avatar image. Enabling the
 * menu, paging, searching and choosing personal bots all change the BrowseConfig and call
 * ResetView. ResetView stops any earlier button building and removes the old buttons. It then
 * fetches the page into the shared instance list and rebuilds the buttons one image download at a
 * time. Clicking a button opens that bot's view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using BotLibre.SDK.Config;

public class BrowseMenuHandler : MenuHandler {

    /// <summary>
    /// A full page suggests more results, so the next-page button is shown when a fetch returns at
    /// least this many bots.
    /// </summary>
    private static int INSTANCES_PER_PAGE = 56;

    public GameObject browseItemButtonPrefab;
    public Transform content;
    public GameObject previousPageButton;
    public GameObject nextPageButton;
    public Dropdown menuDropDown;

    private Coroutine createButtonsCoroutine;
    
    private List<GameObject> browseItemButtons = new List<GameObject>();
    
    protected int page;
    protected BrowseConfig browse;

    /// <summary>
    /// Each time the menu is shown, it starts again on the first page of all bots, and any search
    /// is dropped.
    /// </summary>
    public void OnEnable() {
        browse = new BrowseConfig();
        browse.type = "Bot";
        page = 0;
        ResetView();
    }

    private void ResetView() {
        // Stopping the running builder first keeps buttons from an earlier query from being added
        // after the new list.
        if (createButtonsCoroutine != null) {
            StopCoroutine(createButtonsCoroutine);
        }
        RemoveInstanceButtons();
        BotLibreHandler.instances = BotLibreHandler.connection.Browse(browse);
        createButtonsCoroutine = StartCoroutine(CreateButtonsFromInstances());

        if (BotLibreHandler.instances.Count >= INSTANCES_PER_PAGE) {
            nextPageButton.SetActive(true);
        } else {
            nextPageButton.SetActive(false);
        }
        if (page > 0) {
            previousPageButton.SetActive(true);
        } else {
            previousPageButton.SetActive(false);
        }
    }

    private IEnumerator CreateButtonsFromInstances() {
        // Each avatar image is awaited before its button is made, so buttons appear one by one in
        // list order. The sprite pivot is the bottom-left corner.
        foreach(InstanceConfig bot in BotLibreHandler.instances) {
            WWW www = new WWW(BotLibreHandler.connection.FetchImage(bot.avatar).ToString());
            yield return www;

            GameObject newButton = Instantiate(browseItemButtonPrefab, content);
            newButton.GetComponent<BrowseItemButton>().Setup(this, bot.name, bot.description, bot.Stats(), Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0)), bot.id);
            browseItemButtons.Add(newButton);
        }
    }

    private void RemoveInstanceButtons() {

        if (browseItemButtons == null) {
            return;
        }

        foreach (GameObject go in browseItemButtons) {
            Destroy(go);
        }
    }

    public void OnNextPageButtonClicked() {
        page++;
        browse.page = page.ToString();
        ResetView();
    }

    public void OnPreviousPageButtonClicked() {
        // ResetView hides the previous button on page 0.
        page--;
        browse.page = page.ToString();
        ResetView();
    }

    public void OnSearchButtonClicked() {
        // Both handlers stay attached only until the popup finishes or is cancelled.
        // OnSearchClosed detaches them, so a popup opened elsewhere later does not start a search.
        PopupInputFieldHandler.OnPopupInputFieldFinishAction += OnSearchEntered;
        PopupInputFieldHandler.OnPopupInputFieldCancelAction += OnSearchClosed;
        guiHandler.ShowPopupInputFieldPanel("Search", "Enter text to search for bots", "Search");
    }

    private void OnSearchEntered(string filter) {
        OnSearchClosed();
        // A search builds a fresh config, so the personal filter from My Bots is dropped, and it
        // returns to page 0.
        browse = new BrowseConfig();
        browse.type = "Bot";
        browse.filter = filter;
        page = 0;
        ResetView();
    }

    private void OnSearchClosed() {
        PopupInputFieldHandler.OnPopupInputFieldFinishAction -= OnSearchEntered;
        PopupInputFieldHandler.OnPopupInputFieldCancelAction -= OnSearchClosed;
    }

    public void OnMenuItemSelected(BaseEventData data) {
        // Returns early when the selected object has a Toggle. Any other selection acts on the
        // dropdown value: 0 shows personal bots and 1 opens search.
        if (data.selectedObject.GetComponent<Toggle>() != null) {
            return;
        }

        switch (menuDropDown.value) {
            case 0: GotoMyBots(); break;
            case 1: OnSearchButtonClicked(); break;
        }
    }

    public void OnInstanceButtonClicked(string id) {
        guiHandler.ShowViewWebMedium(id, false);
    }

    public override void OnBackButtonPressed() {
        guiHandler.ShowMainMenu(false);
    }

    /// <summary>
    /// Lists personal bots with the Mature content rating, from the first page.
    /// </summary>
    private void GotoMyBots() {
        browse = new BrowseConfig();
        browse.type = "Bot";
        browse.typeFilter = "Personal";
        browse.contentRating = "Mature";
        page = 0;
        ResetView();
    }
}
