/*
 * Turn timer bar: while the object is active, each Update adds frame time and sets the Y scale to
 * the elapsed fraction of 15 seconds, capped at 1. It hides itself once the game reaches
 * Playing_AwardingWinner. OnReceivingHand shows the bar and resets both the time and the scale,
 * and OnHandDeactivate hides it. The two getters report elapsed time either as an uncapped percent
 * or as the capped fill fraction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public  class TimerFill : MonoBehaviour
{
    float mfMaxTimeInActiveHand = 15f;    
	float	mfTimeInActiveHand = 0;
    Vector3 mvScaleVal;

    bool mbTickSoundPlayed = false;
    void Start()
    {
        transform.localScale = new Vector3(1, .5f, 1);
        mvScaleVal = new Vector3(1, 0, 1);
    }

    IEnumerator IOnreceivingActiveHand()
    {
        yield return new WaitForEndOfFrame();

        mvScaleVal = new Vector3(1, 0, 1);
        transform.localScale = mvScaleVal;
        mfTimeInActiveHand = 0;
    }

    public float GetTimePercentageLeft() {

        // Elapsed time as a percent of 15 seconds, without clamping: 7.5 s gives 50, and 20 s
        // gives about 133.
        return ((mfTimeInActiveHand /mfMaxTimeInActiveHand )*100);     
    }

	public void OnReceivingHand()
	{
		gameObject.SetActive (true);

		mvScaleVal = new Vector3(1, 0, 1);
		transform.localScale = mvScaleVal;
		mfTimeInActiveHand = 0;
	}

	public void OnHandDeactivate()
	{
		gameObject.SetActive (false);
	}

    public float GetTimePercentagePendingWhileInActiveHand()
    {
		Debug.Log( " Time : "+mfTimeInActiveHand +" Max : "+ mfMaxTimeInActiveHand +" % "+mvScaleVal.y);
        // Returns the clamped fill fraction from the last Update: 7.5 s gives 0.5, and anything
        // past 15 s gives 1.
        return (mvScaleVal.y);
    }
	// Update is called once per frame
	void Update () {

        if (gameObject.activeSelf == false)
        {
            return;
        }

        if (TeenPattiGameplayHandler.Instance._gameState == eTeenPattiGameState.Playing_AwardingWinner)
        {

            // SetActive(false) does not return from Update, so this frame still advances the time
            // and writes the scale below.
            gameObject.SetActive(false);
        }

        mfTimeInActiveHand += Time.deltaTime;

        mvScaleVal.y = mfTimeInActiveHand / mfMaxTimeInActiveHand;
        if (mvScaleVal.y >= 1)
        {
            mvScaleVal.y = 1;
        }

        transform.localScale = mvScaleVal;
	}

 
} 
