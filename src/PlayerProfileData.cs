/*
 * Holds one player's profile fields; every string starts empty and the money data starts null
 * until something assigns it.
 */
using UnityEngine;
using Facebook.MiniJSON;

public class PlayerProfileData 
{

	public PlayerMoneyData _moneyData;

	public string _ID = string.Empty;

	public string _emaiID= string.Empty;
	
	public string _userName = string.Empty;
	
	public string _strFirstName = string.Empty;
	
	public string _strLastName= string.Empty;

}
