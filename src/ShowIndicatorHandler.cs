using UnityEngine;
using System.Collections;
using CAnimationFramework;

public class ShowIndicatorHandler : MonoBehaviour {

	CAnimationFramework.CAction.CActionSet mSet;
	bool mbEnabled;
	SpriteRenderer mSpriteRenderer;
	bool mbFirstTime = true;

	void Start () 
	{
		mSpriteRenderer = GetComponent<SpriteRenderer>();
		// The indicator starts hidden until EnableIndicator is called.
		gameObject.SetActive(false);
	}
	
	IEnumerator IdisableAfterFewSecs()
	{
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}

	public void EnableIndicator()
	{
		// Resets alpha to fully opaque before showing the indicator.
		mSpriteRenderer.color = new Color(1f,1f,1f,1f);
		gameObject.SetActive(true);
		// Each call restarts the timer, so an earlier call cannot hide the indicator early.
		StopAllCoroutines();
		StartCoroutine(IdisableAfterFewSecs());
	}
		
	void Update () 
	{

	}
}
