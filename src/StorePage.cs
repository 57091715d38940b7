/*
 * Store screen that plays a click sound for every button press and maps buttons Option1 to Option9
 * to purchase ids "1" to "9". It closes itself through UICanvasHandler when Close or the Escape
 * key is pressed. Init runs in Awake, which prepares the GUIItemsManager base before any button
 * callback can arrive.
 */
using UnityEngine;

public class StorePage : GUIItemsManager
{
    public delegate void PurchaseCallback(int value);

    private PurchaseCallback _PurchaseCallBack;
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
        // The sound plays before dispatch, so buttons whose names match no case still click.
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);

        // Matching is on the GameObject's name, so renaming a button in the scene silently drops
        // it to no action.
        switch (item.gameObject.name)
        {
            case "Option1":
                DoPurchaseWithPurchaseId("1");
                break;
            case "Option2":
                DoPurchaseWithPurchaseId("2");
                break;
            case "Option3":
                DoPurchaseWithPurchaseId("3");
                break;
            case "Option4":
                DoPurchaseWithPurchaseId("4");
                break;
            case "Option5":
                DoPurchaseWithPurchaseId("5");
                break;
            case "Option6":
                DoPurchaseWithPurchaseId("6");
                break;
            case "Option7":
                DoPurchaseWithPurchaseId("7");
                break;
            case "Option8":
                DoPurchaseWithPurchaseId("8");
                break;
            case "Option9":
                DoPurchaseWithPurchaseId("9");
                break;
            case "Close":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
        }
    }

    private void Update()
    {
        // Polled every frame while the screen exists; GetKeyDown is true only in the frame the key
        // goes down, so holding Escape makes one DestroyScreen call per press.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UICanvasHandler.Instance.DestroyScreen(gameObject);
        }
    }

    private void DoPurchaseWithPurchaseId(string purchaseId)
    {
    }
}
