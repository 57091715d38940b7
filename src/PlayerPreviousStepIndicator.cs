/*
 * Shows the last step a player took and the chips staked on it in two text meshes, on an object
 * that turns itself on when a step arrives and off when reset.
 */
using UnityEngine;

public class PlayerPreviousStepIndicator : MonoBehaviour 
{
    public TextMesh _textStepType;
    public TextMesh _textHandValue;
	// Use this for initialization
	void Start () 
    {
	
	}

    // to reset the state of the game
    public void DisableDisplay()
    {
        // The chip text is set to a formatted zero before hiding, so a hidden indicator holds no
        // stake from the last hand.
        string strChipsVal = GameConstants.getChipsValInDisplayFormat(0);
        _textHandValue.text = strChipsVal;
        gameObject.SetActive(false);
    }

    public void OnPlayerStepTaken(ePlayerStepType playerStepType, long handValue)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Only Blind, Chaal and Double set the label, and Double is shown as "Chaal"; any other
        // step type keeps the previous label while the chip value below still updates.
        switch (playerStepType)
        {
            case ePlayerStepType.Blind:
                _textStepType.text = "Blind";
                break;
            case ePlayerStepType.Chaal:
            case ePlayerStepType.Double:
                _textStepType.text = "Chaal";
                break;
        }
        string strChipsVal = GameConstants.getChipsValInDisplayFormat(handValue);
        _textHandValue.text = strChipsVal;
    }
}
