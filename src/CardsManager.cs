/*
 * Holds the list of card entries and finds one by type and value. Awake stores the component in a
 * static field so that Instance returns it from then on.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardsManager : MonoBehaviour 
{
	private static CardsManager minstance;
	public List<CardData> _arrAllCardsData = new List<CardData>();

	#region UNITY_METHODS

	void Awake () 
	{
	 	minstance 	 = this;
	}

	public static CardsManager Instance
	{
		get{return minstance;}
	}

	#endregion

	#region PRIVATE_METHODS

	public CardData getCardData(eCARD_TYPE cardType, int CardValue)
	{
		// An input value of 1 is looked up as 14, so entries must store that card with value 14.
		if(CardValue == 1)
			CardValue = 14;

		for (int a = 0; a < _arrAllCardsData.Count; a++) 
		{
			if (cardType == _arrAllCardsData [a]._eCardType && CardValue == _arrAllCardsData [a]._iCardValue) 
			{
				return _arrAllCardsData[a];
			}
		}
		
		// If nothing matches, the first entry is returned, not null. With an empty list this
		// indexing throws.
		return _arrAllCardsData [0];
	}

	/// <summary>
	/// Unlike getCardData, it does not remap 1 to 14 and returns null when nothing matches.
	/// </summary>
	public CardData getCardDataInstance(eCARD_TYPE cardType, int CardValue)
	{

		
		for (int a = 0; a < _arrAllCardsData.Count; a++) 
		{
			if (cardType == _arrAllCardsData [a]._eCardType && CardValue == _arrAllCardsData [a]._iCardValue) 
			{
				return _arrAllCardsData[a];
			}
		}
		
		return null;
	}

	#endregion


	void Update () 
	{

	}
}
