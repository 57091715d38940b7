/*
 * Serializable card entry: a mesh object plus card type and numeric value.
 */
using UnityEngine;

[System.Serializable]
public class CardData {

	public GameObject _cardMesh;
	public eCARD_TYPE _eCardType;
	public int _iCardValue;
	
}
