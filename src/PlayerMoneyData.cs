/*
 * Holds one coin count as a component field that can be edited in the inspector.
 */
using UnityEngine;

public class PlayerMoneyData : MonoBehaviour
{
    public int _iNumCoins; 
}
