using UnityEngine;

/// <summary>
/// Adds nothing to UiManager yet; the empty Start and Update only take up Unity message slots.
/// </summary>
public class PlayerUIhandler : UiManager
{
	// Use this for initialization
	void Start () 
	{
    }
	
	// Update is called once per frame
	void Update () 
	{
	}
}
