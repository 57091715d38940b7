/*
 * Keeps one live screen at a time by cloning a Canvas from _Screens, parenting the clone under
 * this object and linking its UiManager back here, and the input toggles act on that clone.
 * Screens are found by GameObject name, and a deferred path lets AfterExitAnimationCall destroy
 * the current screen before cloning the pending one.
 */
using UnityEngine;

public class ScreenHandler : MonoBehaviour {

    public Canvas[] _Screens;
    public Camera _RenderCamera;

    GameObject mCurrentCanvas;
    [SerializeField]string _DefaultScreen;
    Canvas mNextCanvas;
    bool mCreateNextScreen;
    string mNextScreenToLoad = string.Empty;

    void Start ()
    {
        if (_DefaultScreen != null)
        {
            LoadScreen(_DefaultScreen);
        }
	}

    /// <summary>
    /// Returns the new active clone, or null when no entry in _Screens has that name, in which case
    /// the current screen is left in place.
    /// </summary>
    public GameObject LoadScreen(string ScreenName)
    {
        mNextScreenToLoad = ScreenName;
        mCreateNextScreen = true;
        for (int i = 0; i < _Screens.Length; i++)
        {
            if(_Screens[i].name == ScreenName)
            {
                CloseCurrentScreen();
                mNextCanvas = _Screens[i];

                GameObject ret = CreateNewCanvas(_Screens[i].gameObject);
                ret.SetActive(true);
                return ret;
            }
        }

        return null;
    }

    public void CloseCurrentScreen()
    {
        if(mCurrentCanvas == null)
        {
            return;
        }
        // Clearing the flag stops a later AfterExitAnimationCall from building mNextCanvas again.
        mCreateNextScreen = false;
        Destroy(mCurrentCanvas);
    }

    public void AfterExitAnimationCall()
    {
        Destroy(mCurrentCanvas);
        if (mCreateNextScreen)
        {
            CreateNewCanvas(mNextCanvas.gameObject);
        }
    }

    GameObject CreateNewCanvas(GameObject canvas)
    {
        mCreateNextScreen = false;
        mCurrentCanvas = Instantiate(canvas);
        mCurrentCanvas.name = mNextScreenToLoad;
        mCurrentCanvas.transform.SetParent(transform);
        UiManager ui = mCurrentCanvas.GetComponent<UiManager>();
        ui._ScreenHandler = this;
        return mCurrentCanvas;
    }

    public void DisableInput()
    {
        mCurrentCanvas.GetComponent<CanvasGroup>().interactable = false;
    }

    public void EnableInput()
    {
        mCurrentCanvas.GetComponent<CanvasGroup>().interactable = true;
    }

}
