/*
 * Forwards a button's clicks and pointer-downs to the assigned UiManager, passing its own
 * transform so one manager can tell buttons apart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class guiButton : MonoBehaviour,IPointerDownHandler,IPointerEnterHandler,IPointerExitHandler
{

    public UiManager _UiManager;
    [HideInInspector]
    public bool IsActive = true;

    void Start () {
        // Requires a Button on the same GameObject, and _UiManager must be assigned before any
        // click.
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    void OnButtonClick()
    {
        _UiManager.OnClickedEvent(transform);
    }

    public void OnPointerDown(PointerEventData data)
    {
        _UiManager.OnTouchDown(transform);
    }

    public void OnPointerEnter(PointerEventData data)
    {

    }

    public void OnPointerExit(PointerEventData data)
    {

    }
}
