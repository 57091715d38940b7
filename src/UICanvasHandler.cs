using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the screen prefabs of a scene and opens them by name, several at once. Like ScreenHandler,
/// each screen is a copy named after the prefab, placed under this object.
/// </summary>
public class UICanvasHandler : MonoBehaviour
{
    public static UICanvasHandler Instance;

    public GameObject[] _Screens;
    public string _DefaultScreen;

    private List<GameObject> marrActiveScreens = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(_DefaultScreen))
        {
            LoadScreen(_DefaultScreen);
        }
    }

    /// <summary>
    /// Opens a copy of the named screen and returns it, or null when no prefab has that name.
    /// onLoaded is called with the new screen. A new screen is always placed above the ones open, so
    /// popups that ask for bOnTop get it as well.
    /// </summary>
    public GameObject LoadScreen(string strScreenName, System.Action<GameObject> onLoaded = null, bool bOnTop = false)
    {
        for (int i = 0; i < _Screens.Length; i++)
        {
            if (_Screens[i].name == strScreenName)
            {
                GameObject goScreen = Instantiate(_Screens[i]);
                goScreen.name = strScreenName;
                goScreen.transform.SetParent(transform);
                goScreen.SetActive(true);
                marrActiveScreens.Add(goScreen);
                if (onLoaded != null)
                {
                    onLoaded(goScreen);
                }
                return goScreen;
            }
        }
        Debug.LogError("No screen named " + strScreenName);
        return null;
    }

    public void DestroyScreen(GameObject goScreen)
    {
        marrActiveScreens.Remove(goScreen);
        Destroy(goScreen);
    }

    public void CloseScreen(string strScreenName, System.Action onClosed = null)
    {
        GameObject goScreen = GetActiveCanvasByName(strScreenName);
        if (goScreen != null)
        {
            DestroyScreen(goScreen);
            if (onClosed != null)
            {
                onClosed();
            }
        }
    }

    public GameObject GetActiveCanvasByName(string strScreenName)
    {
        marrActiveScreens.RemoveAll(goScreen => goScreen == null);
        return marrActiveScreens.Find(goScreen => goScreen.name == strScreenName);
    }
}
