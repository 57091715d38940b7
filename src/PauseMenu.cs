/*
 * A pause popup over the game table that closes on Escape or on its buttons, leaves the table for
 * the entry menu scene, or switches tables. A switch sends a leave event, closes the current game
 * and hides other players' pictures, then a coroutine waits half a second, sends a join event and
 * destroys the popup. While that wait runs, mbDisabled makes buttons do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class PauseMenu : GUIItemsManager
{
    bool mbDisabled;

    [SerializeField]
    public Button _btnSwitchTable;

	void Awake()
	{
		Init();
	}

	void Start()
	{
        // GetInt reads 0 for an unset key, so the Switch button stays enabled unless the pref is
        // exactly 1.
        if (PlayerPrefs.GetInt(GameConstants.PrefNameIsPrivateTable) == 1)
        {
            _btnSwitchTable.interactable = false;
        }
	}

    IEnumerator IJoinBack()
    {
        // This half-second wait sits between the leave event sent in OnSwitchTable and the join
        // event below.
        yield return new WaitForSeconds(0.5f);
        NetworkInterfaceHandler.Instance.SendEventJoinTable();
        mbDisabled = false;
        UICanvasHandler.Instance.DestroyScreen(gameObject);
    }

    public void OnSwitchTable()
    {
        // The self player is marked as switching before the leave event goes out.
        TeenPattiGameplayHandler.Instance._selfPlayerHandler.PlayerSwitchingTable = true;
        NetworkInterfaceHandler.Instance.SendEventLeaveTable();
        TeenPattiGameplayHandler.Instance.OnClosingCurrentGame(true);
        // Only pictures that are shown get hidden; inactive ones are left as they are.
        for (int i = 0; i < TeenPattiGameplayHandler.Instance._arrOtherPlayers.Count; i++)
        {
            if (TeenPattiGameplayHandler.Instance._arrOtherPlayers[i]._PlayerPicRenderer.gameObject.activeSelf)
            {
                TeenPattiGameplayHandler.Instance._arrOtherPlayers[i]._PlayerPicRenderer.gameObject.SetActive(false);
            }
        }
        // Set last, so every later button press returns early until IJoinBack destroys the popup.
        mbDisabled = true;

        StartCoroutine(IJoinBack());
    }

    /// <summary>However the popup closes, Escape can pause the game again.</summary>
    void OnDestroy()
    {
        if (GameAreaUI.Instance != null)
        {
            GameAreaUI.Instance.OnPausePopUpClosed();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While a switch is pending, Escape is blocked like the buttons, so the rejoin is sent.
        if (Input.GetKeyDown(KeyCode.Escape) && !mbDisabled)
		{
            UICanvasHandler.Instance.DestroyScreen(gameObject);
		}
    }

	public override void OnButtonCallBack(GUIItem item)
	{
        if(mbDisabled)
        {
            return;
        }

        SoundsHandler.instance.PlaySound(eSoundEventType.ButtonClick);
		switch (item.gameObject.name)
		{
			// "Menu" and "Settings" only close the popup. OnDestroy clears the pause flag.
			case "Menu":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
				break;
			// Shop does nothing, so the popup stays open.
			case "Shop":
				break;
			case "Settings":
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
            case "Switch":
                OnSwitchTable();
                break;
            case "Exit":
                // Exit loads the EntryMainMenu scene rather than destroying the popup through
                // UICanvasHandler.
                NetworkInterfaceHandler.Instance.SendEventLeaveTable();
                if (GameAreaUI.Instance != null)
                {
                    GameAreaUI.Instance.OnPausePopUpClosed();
                }

                SceneManager.LoadScene("EntryMainMenu");
                break;
            default:
                if (GameAreaUI.Instance != null)
                {
                    GameAreaUI.Instance.OnPausePopUpClosed();
                }
                UICanvasHandler.Instance.DestroyScreen(gameObject);
                break;
		}
	}
}
