using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that steps through its states, showing each state's picture.
/// </summary>
public class GUIToggleButton : GUIItemButton
{
    public GUIToggleButtonData[] _States;

    private int miCurrentState;

    public void onNextButton()
    {
        miCurrentState = (miCurrentState + 1) % _States.Length;
        Image image = GetComponent<Image>();
        if (image != null)
        {
            image.sprite = _States[miCurrentState]._Sprite;
        }
    }

    public string GetState()
    {
        return _States[miCurrentState]._StateName;
    }
}
