/*
 * Handles the two buttons of a not-enough-chips dialog: Buy opens the store, and both Buy and
 * Retry remove the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class InsufficientChips : GUIItemsManager {
    // Use this for initialization
    void Start() {
        Init();
    }

    public override void OnButtonCallBack(GUIItem item) {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

        Debug.Log(" button clicked : " + item.name);
        switch (item.name) {
            case "Buy":
                UICanvasHandler.Instance.LoadScreen("StorePage", null);
                // The store screen is requested before this dialog destroys itself.
                UICanvasHandler.Instance.DestroyScreen(this.gameObject);
                break;
            case "Retry":
                UICanvasHandler.Instance.DestroyScreen(this.gameObject);
                break;
        }
    }
}
