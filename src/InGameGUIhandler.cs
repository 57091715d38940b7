/*
 * Routes in-game button clicks by the clicked button's name through the UiManager OnClickedEvent
 * override. Of the listed names, only seecards acts: it hides its own button and asks the self
 * player's handler to reveal the cards. ResetGUI hides the see-cards button and shows the
 * action-button group.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameGUIhandler : UiManager
{
    private static InGameGUIhandler minstance;

    SelfPlayerHandler mPlayerHandler;

    public Button _btnSeeCards;
    public GameObject _goActionButtonsParent;

    public Button _btnChaal;
    public Button _btnPack;
    public Button _btnShow;
    public Button _btnDouble;
    
    public Text _textCoins;

    public static InGameGUIhandler Instance
    {
        get
        {
            return minstance;
        }
    }

    void Awake()
    {
        // Assigned in Awake, so Instance is ready before other objects run Start.
        minstance = this;
    }

	// Use this for initialization
    void Start()
    {
        // Needs TeenPattiGameplayHandler.Instance to be set by the time this Start runs.
        mPlayerHandler = TeenPattiGameplayHandler.Instance._selfPlayerHandler;
    }


    public void ResetGUI()
    {
        _btnSeeCards.gameObject.SetActive(false);
        _goActionButtonsParent.gameObject.SetActive(true);
    }

    public override void OnClickedEvent(Transform clickedButton)
    {
        Debug.Log("******************* " + clickedButton.name);
        // Cases match the clicked Transform's name, so renaming a button in the scene changes
        // which case runs.
        switch (clickedButton.name)
        {
            case "seecards":
                clickedButton.gameObject.SetActive(false);
                mPlayerHandler.SeeCards();
                break;

            case "blind":
                {
                  
                    break;
                }

            case "chaal":
                {
                    break;
                }
            case "double":
                {
                    break;
                }
            case "pack":
                {
                    break;
                }
            case "money_increase":
                break;
            case "money_decrease":
                break;
            case "pause":
                break;
        }
        
    }
}
