using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button item: its Button's click is handed to the manager's OnButtonCallBack.
/// </summary>
[RequireComponent(typeof(Button))]
public class GUIItemButton : GUIItem
{
    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    void OnClicked()
    {
        if (_Manager != null)
        {
            _Manager.OnButtonCallBack(this);
        }
    }

    public void SetInteractable(bool bInteractable)
    {
        GetComponent<Button>().interactable = bInteractable;
    }
}
