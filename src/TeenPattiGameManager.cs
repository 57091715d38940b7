using UnityEngine;

public class TeenPattiGameManager : MonoBehaviour 
{
	protected static TeenPattiGameManager minstance;

	#region Unity Methodss
	
	// Use this for initialization
	void Start () 
	{
		// Set in Start, so Instance is null during other objects' Awake.
		minstance 	 = this;
	}
	
	public static TeenPattiGameManager Instance
	{
		get{return minstance;}
		// Assignments are ignored.
		set{}
	}

	// Update is called once per frame
	void Update () 
	{

	}

	#endregion

}
