/*
 * Runs a quit confirmation popup. No or Escape tells the main menu the popup closed and removes
 * it; Yes or Update quits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitConfirmationPopupHandler : GUIItemsManager {
    void Awake()
    {
        Init();
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The main menu is told before the screen is destroyed, the same order the No button
            // uses.
            MainMenu.Instance.OnExitConfirmationPopupClosed();
            UICanvasHandler.Instance.DestroyScreen(gameObject);
        }
    }
    public override void OnButtonCallBack(GUIItem item)
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
        switch (item.gameObject.name)
        {
            case "No":
                MainMenu.Instance.OnExitConfirmationPopupClosed();
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
            case "Yes":
                // Application.Quit has no effect when running inside the Unity editor.
                Application.Quit();
                break;
            case "Update":
                Application.Quit();
                break;
        }
    }
}
