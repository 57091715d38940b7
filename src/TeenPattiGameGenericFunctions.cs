/*
 * Converts a server seat number (1 to 5) into a local slot from 0 to 3 relative to the viewing
 * player. Slots count onward from the seat after theirs and wrap from 5 back to 1.
 */
using UnityEngine;

public static class TeenPattiGameGenericFunctions 
{
	public static int GetPhysicalLocationForNetworkSeatingID(int networkSeatingID, int selfPlayerSeatingID)
	{
		int retVal;
		switch(selfPlayerSeatingID)
		{
		// For example, with self seat 3, network seat 4 gives 0, 5 gives 1, 1 gives 2 and 2 gives
		// 3.
		case 1:
			switch(networkSeatingID)
			{
			case 2:
				retVal=0;
				break;
			case 3:
				retVal=1;
				break;
			case 4:
				retVal=2;
				break;
			case 5:
				retVal=3;
				break;
			// The player's own seat, or any number outside 1 to 5, yields -1, and callers must
			// handle it.
			default:
				retVal=-1;
				break;
			}
			break;
		case 2:
			switch(networkSeatingID)
			{
			case 3:
				retVal=0;
				break;
			case 4:
				retVal=1;
				break;
			case 5:
				retVal=2;
				break;
			case 1:
				retVal=3;
				break;
			default:
				retVal=-1;
				break;
			}
			break;
		case 3:
			switch(networkSeatingID)
			{
			case 4:
				retVal=0;
				break;
			case 5:
				retVal=1;
				break;
			case 1:
				retVal=2;
				break;
			case 2:
				retVal=3;
				break;
			default:
				retVal=-1;
				break;
			}
			break;
		case 4:
			switch(networkSeatingID)
			{
			case 5:
				retVal=0;
				break;
			case 1:
				retVal=1;
				break;
			case 2:
				retVal=2;
				break;
			case 3:
				retVal=3;
				break;
			default:
				retVal=-1;
				break;
			}
			break;
		case 5:
			switch(networkSeatingID)
			{
			case 1:
				retVal=0;
				break;
			case 2:
				retVal=1;
				break;
			case 3:
				retVal=2;
				break;
			case 4:
				retVal=3;
				break;
			default:
				retVal=-1;
				break;
			}
			break;
		// An unknown self seat is logged and also yields -1.
		default:
			Debug.Log("%%%%%%%%%%%%%%%%%%%% Self Player index is : " + selfPlayerSeatingID + " incoming : " + networkSeatingID);
			retVal=-1;
			break;
		}
		return retVal;
	}
}
