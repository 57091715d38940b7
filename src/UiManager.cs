/*
 * Base class for a screen's UI logic: guiButton forwards pointer events to the overridable hooks,
 * and ScreenHandler fills _ScreenHandler when it clones the screen.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UiManager : MonoBehaviour {

    [HideInInspector]
    public ScreenHandler _ScreenHandler;

    public virtual void OnClickedEvent(Transform clickedButton)
    {
    }

    public virtual void OnTouchDown(Transform touchDownButton)
    {
    }

    public virtual void OnHoverEvent(Transform clickedButton)
    {
    }

    public virtual void OnExitEvent(Transform Button)
    {
    }

    /// <summary>
    /// Needs _ScreenHandler set first, or the canvas switches to camera mode but keeps whatever
    /// worldCamera it already had.
    /// </summary>
    public void InitCamera()
    {
        Canvas canvas = GetComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        if(_ScreenHandler != null)
        {
            canvas.worldCamera = _ScreenHandler._RenderCamera;
        }
    }

    public void afterExit()
    {
        _ScreenHandler.AfterExitAnimationCall();
    }
}
