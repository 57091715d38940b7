/*
 * Screen set up through GUIItemsManager.Init in Awake, which dispatches button presses by the
 * pressed object's name and removes itself via UICanvasHandler when "Leave" is pressed.
 */
using UnityEngine;

public class Offline : GUIItemsManager
{
    // Use this for initialization
    private void Awake()
    {
        Init();
    }

    void Start()
    {

    }

    public override void OnButtonCallBack(GUIItem item)
    {
        switch (item.gameObject.name)
        {
            case "Leave":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
            case "Retry":

                break;
        }
    }
}
