/*
 * Shows which player starts the hand: a name, a seating ID and a copy of that player's picture, on
 * one object reachable through a static Instance set in Awake. There are two ways to hide it.
 * DisplayStartHandPlayer can start a four-second coroutine. HideStartHandPlayer starts a
 * four-second countdown that Update runs down before deactivating the object. The object whose
 * Awake runs last becomes the Instance.
 */
using UnityEngine;
using System.Collections;

public class StartHandPlayerDisplayHandler : MonoBehaviour 
{
    public SpriteRenderer _SpriteRenderer;
    public TextMesh       _textMeshPlayerName;
    public MeshRenderer   _PlayerPicRenderer;

    int miSeatingID = 0;

    eStartHandPlayerState meStartHandDisplayState = eStartHandPlayerState.NO_DISPLAY;

    public static StartHandPlayerDisplayHandler Instance;

    /// <summary>
    /// Seconds left in the Update countdown; HideStartHandPlayer resets it to 4 each time it is
    /// called.
    /// </summary>
    float mfTimeOfDisplayLeft = 4;
	// Use this for initialization
	void Awake () 
    {
        Instance = this;
	}

	void Start ()
    {
	
	}

    IEnumerator IHideStartHandPlayerAfterDelay()
    {
        yield return new WaitForSeconds(4);

        // Hides the picture before the whole object, in the same way as the countdown in Update.
        if (_PlayerPicRenderer.gameObject.activeSelf)
            _PlayerPicRenderer.gameObject.SetActive(false);

        gameObject.SetActive(false);
    }

    public void HideStartHandPlayer()
    {
        mfTimeOfDisplayLeft = 4;
        meStartHandDisplayState = eStartHandPlayerState.DISABLE_AFTER_A_DELAY;
    }

    public int getSeatingID()
    {
        return miSeatingID;
    }

    public void DisplayStartHandPlayer(string playerName, int seatingID, MeshRenderer playerPicRenderer, bool bHidePlayerDispAfterdelay = false)
    {
        gameObject.SetActive(true);
        miSeatingID                          = seatingID;
        _textMeshPlayerName.text             = playerName;

        // The picture is copied only from a source renderer that is present and active; otherwise
        // the local picture is hidden.
        if (playerPicRenderer != null && playerPicRenderer.gameObject.activeSelf)
        {
            _PlayerPicRenderer.gameObject.SetActive(true);
            // Assigns the source's texture to this renderer's material.
            _PlayerPicRenderer.material.mainTexture = playerPicRenderer.material.mainTexture;
        }
        else
        {
            _PlayerPicRenderer.gameObject.SetActive(false);
        }

        // A delayed hide runs in a coroutine alongside any countdown from HideStartHandPlayer. An
        // earlier call's delayed hide is stopped first.
        StopAllCoroutines();
        if (bHidePlayerDispAfterdelay)
        {
            StartCoroutine(IHideStartHandPlayerAfterDelay());
        }

        // Setting BEING_DISPLAYED halts any countdown left from an earlier HideStartHandPlayer,
        // because Update decrements only in DISABLE_AFTER_A_DELAY.
        meStartHandDisplayState = eStartHandPlayerState.BEING_DISPLAYED;
    }

    // Update is called once per frame
    void Update ()
    {
	    switch(meStartHandDisplayState)
        {
            case eStartHandPlayerState.NO_DISPLAY:
                
                break;
            case eStartHandPlayerState.BEING_DISPLAYED:

                break;
            case eStartHandPlayerState.DISABLE_AFTER_A_DELAY:
                // E.g. starting from 4 at 60 frames per second, the display hides after about 240
                // frames and then returns to NO_DISPLAY, which stops the countdown.
                mfTimeOfDisplayLeft -= Time.deltaTime;
                if (mfTimeOfDisplayLeft < 0f)
                {
                    if (_PlayerPicRenderer.gameObject.activeSelf)
                        _PlayerPicRenderer.gameObject.SetActive(false);

                    gameObject.SetActive(false);
                    meStartHandDisplayState = eStartHandPlayerState.NO_DISPLAY;
                }
                
                break;
        }

      
	}
}
