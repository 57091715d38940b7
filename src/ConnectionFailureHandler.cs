/*
 * Drives a connection-status popup. SetState sets its text, visibility and Back/Retry buttons for
 * each status. Checking starts a three-second timer that switches to Not_Connected unless
 * StopAllCoroutines or hiding the object cancels it first. Button clicks arrive through
 * OnButtonCallBack by item name: "Leave" loads the main menu scene and "Retry" restarts the check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConnectionFailureHandler : GUIItemsManager
{
    public Text _textConnectionResponseStatus;
    public eConnectionFailPopupType _ePopupType;
    public Button _btnBack;
    public Button _btnRetry;
    /// <summary>
    /// Assigned in Awake, so it points at the most recently awakened handler and is null before any
    /// Awake runs.
    /// </summary>
    public static ConnectionFailureHandler Instance = null;

    void Awake()
    {
        Instance = this;
        Init();
    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Timeout: if nothing cancels it within three seconds, the popup shows the failure text with
    /// Back and an enabled Retry.
    /// </summary>
    IEnumerator ConnectionCheck()
    {
        yield return new WaitForSeconds(3);
        SetState(eConnectionStatus.Not_Connected);
    }

    public void SetPrivateTableState(string strTableFull)
    {
        // Cancels a pending timeout so it cannot replace the table message with the failure text.
        StopAllCoroutines();
        _textConnectionResponseStatus.text = strTableFull;
        _btnBack.gameObject.SetActive(true);
    }

    public void SetState(eConnectionStatus conStatus)
    {
        switch (conStatus)
        {
            case eConnectionStatus.Checking:
                {
                    gameObject.SetActive(true);
                    StartCoroutine(ConnectionCheck());
                    _btnBack.gameObject.SetActive(false);
                    _btnRetry.gameObject.SetActive(false);
                    NetworkInterfaceHandler.Instance.SendEventCheckInternetConnection();
                    _textConnectionResponseStatus.text = "Connecting..";
                    break;
                }
            case eConnectionStatus.Not_Checked:
                {
                    _textConnectionResponseStatus.text = string.Empty;
                    break;
                }
            case eConnectionStatus.Not_Connected:
                {
                    gameObject.SetActive(true);
                    _btnBack.gameObject.SetActive(true);
                    _btnRetry.gameObject.SetActive(true);
                    _btnRetry.interactable = true;
                    _textConnectionResponseStatus.text = "Connection Failed.. Try again";
                    break;
                }
            // Private table outcomes keep Retry visible but not clickable and leave the current
            // text as it is.
            case eConnectionStatus.PrivateTable_Full:
                {
                    StopAllCoroutines();
                    _btnBack.gameObject.SetActive(true);
                    _btnRetry.gameObject.SetActive(true);
                    _btnRetry.interactable = false;
                    break;
                }
            case eConnectionStatus.PrivateTable_NotFound:
                {
                    StopAllCoroutines();
                    _btnBack.gameObject.SetActive(true);
                    _btnRetry.gameObject.SetActive(true);
                    _btnRetry.interactable = false;
                    break;
                }
            // Any other status hides the popup. Deactivating the object also stops its running
            // coroutines, which cancels the timeout.
            default:
                {
                    _textConnectionResponseStatus.text = "Connected";
                    gameObject.SetActive(false);
                    break;
                }
        }
    }

    public override void OnButtonCallBack(GUIItem item)
    {
        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
        Debug.Log(" button clicked : " + item.name);
        // Matches on the clicked GameObject's name, so renaming a button in the scene drops its
        // action. Other names only play the sound and log.
        switch (item.name)
        {
            case "Leave":
                {                   
                    UnityEngine.SceneManagement.SceneManager.LoadScene("EntryMainMenu");
                    break;
                }
            case "Retry":
                {
                    // Hides both buttons again, sends a new check and starts a new timeout.
                    SetState(eConnectionStatus.Checking);
                    break;
                }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
