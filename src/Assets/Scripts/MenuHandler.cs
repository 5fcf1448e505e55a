/*
 * Base class for menu panels: on Awake it finds the GUIHandler in a parent, and on any frame where
 * Escape is pressed it calls the panel's OnBackButtonPressed.
 */
using UnityEngine;

public abstract class MenuHandler : MonoBehaviour
{
    protected GUIHandler guiHandler;

    private void Awake()
    {
        guiHandler = GetComponentInParent<GUIHandler>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonPressed();
        }
    }

    public abstract void OnBackButtonPressed();
}
