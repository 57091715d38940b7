/*
 * Shows a player's latest step and hand value on two text meshes, reactivating the object whenever
 * a step arrives and hiding it through DisableDisplay.
 */
using UnityEngine;
using System;

public class StepDisplayHandler : MonoBehaviour 
{
	public TextMesh _textStepType;
	public TextMesh _textHandValue;


	private void Start()
	{
	}
	void DisableDisplay()
	{
		gameObject.SetActive (false);
	}
	void OnPlayerStepTaken(ePlayerStepType playerStepType, long handValue)
	{
		if (gameObject.activeSelf == false )
		{			
			gameObject.SetActive (true);
		}
		// Double shares the "Chaal" label, and any other step type leaves the previous label text
		// in place while the value still updates.
		switch (playerStepType) 
		{
		case ePlayerStepType.Chaal:
		case ePlayerStepType.Double:
			_textStepType.text = "Chaal";
			break;
		case ePlayerStepType.Blind:
			_textStepType.text = "Blind";
			break;
		}

        // GameConstants formats the raw long for display.
        string handValueText = GameConstants.getChipsValInDisplayFormat (handValue);
		_textHandValue.text = handValueText;
	}
}
