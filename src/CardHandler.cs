/*
 * Animates one playing card through a state machine that its owning seat advances by calling
 * OnUpdate each frame. Initialize clones the mesh at the pack position. The card then pauses 1 s,
 * waits out its own deal delay, plays the deal sound, and lerps to its seat, ending in
 * With_Player. OpenCard, CloseCard and OnPackFoldCards only set targets and a state, which
 * OnUpdate then animates. Position, rotation and scale live in fields and are pushed to the
 * transform, so while the card animates the fields, not the transform, hold the truth.
 */
using UnityEngine;

public class CardHandler
{
    
    private int miCardValue;
    private eCARD_TYPE meCardType;
    /// <summary>
    /// Created by Initialize. SetParent, PlaceAtDestPosition, OnDestory and the moving states of
    /// OnUpdate use it, so Initialize must run first.
    /// </summary>
    private GameObject mgoCard;
    private eCARD_STATE meCardState;

    private bool mbBelongsToSelfPlayer;

    private Vector3 mvPosition = Vector3.zero;
    private Vector3 mvDestPosition = Vector3.zero;

    /// <summary>
    /// Pack pause in seconds. It is set to 0 after use and never restored, so the pause runs once
    /// per card.
    /// </summary>
    private float mfTimeInCurStateBeforeAction = 1.0f;

    private Vector3 mvRotation = Vector3.zero;
    private Vector3 mvDestRotation = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Start value for the scale lerp. Initialize shows the card at 0.45, so the first deal frame
    /// jumps to 0.5 + (0.7 - 0.5) × 0.05 = 0.51, or to 0.525 when heading for a self-player target
    /// of 1.
    /// </summary>
    private Vector3 mvCurrentScale = new Vector3(0.5f, 0.5f, 1.0f);
    private Vector3 mvTargetScale = new Vector3(0.7f, 0.7f, 1.0f);

    private float mfDelayForDistribution;

    void Start ()
    {
      
	}
     
    public Vector3 getPosition()
    {
        return mvPosition;
    }

    public int getCardValue()
    {
        return miCardValue;
    }

    public eCARD_TYPE getCardType()
    {
        return meCardType;
    }

    public eCARD_STATE getCardState()
    {
        return meCardState;
    }

    public void SetParent(GameObject parentGO)
    {
        mgoCard.transform.SetParent(parentGO.transform);
    }
    /// <summary>
    /// False leaves the default 0.7 target, and true raises it to 1. Call it before
    /// PlaceAtDestPosition, which copies the target scale at once.
    /// </summary>
    public void SetBelongsToSelfPlayer(bool bDoesBelongs)
    {
        mbBelongsToSelfPlayer = bDoesBelongs;
        if (mbBelongsToSelfPlayer)
        {
            mvTargetScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
    }

    public void Initialize(GameObject cardMesh, eCARD_TYPE cardType, int cardValue ,  Vector3 vdestPosition, float fDelayForDistribution)
    {
        Debug.Log("------ In Initialize -----");
      
        mvPosition = new Vector3(-0.075f, 0.1f, -0.4f);
        
        mvPosition.z += 0.1f;
        mvDestPosition = vdestPosition;
      
        
        miCardValue = cardValue;
        meCardType = cardType;
        mgoCard = GameObject.Instantiate(cardMesh);
        mgoCard.transform.position = mvPosition;
        mgoCard.transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
        mgoCard.transform.localScale = new Vector3(0.45f, 0.45f, 1.0f);

        meCardState = eCARD_STATE.Got_Value_Inside_Pack;

        mfDelayForDistribution = fDelayForDistribution;
        Debug.Log("------- Exit Initialization --------");
    }

    public void OnDestory()
    {
        GameObject.Destroy(mgoCard);
    }

    /// <summary>
    /// Skips the deal animation by copying each destination into the current values.
    /// </summary>
    public void PlaceAtDestPosition()
    {
        mvRotation = mvDestRotation;
        mvPosition = mvDestPosition;
        mvCurrentScale = mvTargetScale;

        mgoCard.transform.eulerAngles = mvRotation;
        mgoCard.transform.position = mvPosition;
        mgoCard.transform.localScale = mvCurrentScale;
        meCardState = eCARD_STATE.With_Player;
    }

    public void OpenCard()
    {
        if (meCardState == eCARD_STATE.OnPacked_Folding)
        {
            return;
        }
        meCardState = eCARD_STATE.Seeing_Card;

        // Rotation is lerped each frame in OnUpdate; the card reaches Open once y passes 179.
        mvDestRotation = new Vector3(0.0f, 180.0f, 0.0f);
    }

    public void CloseCard()
    {
        if (meCardState == eCARD_STATE.OnPacked_Folding)
        {
            return;
        }
        meCardState = eCARD_STATE.CLosing_Card;

        mvDestRotation = new Vector3(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Overrides any state, even Open, and turns rotation back to zero while the card moves.
    /// </summary>
    public void OnPackFoldCards(Vector3 destPosition)
    {
        mvDestRotation = new Vector3(0.0f, 0.0f, 0.0f);
        mvDestPosition = destPosition;
        meCardState = eCARD_STATE.OnPacked_Folding;
    }

    // Update is called once per frame
    public void OnUpdate()
    {
        switch (meCardState)
        {
            case eCARD_STATE.OnPacked_Folding:
                // The remaining distance shrinks to 92.5% each frame, so a card 1 unit away needs
                // about 89 frames to get under 0.001. The values then snap exactly to the target.
                mvPosition = Vector3.Lerp(mvPosition, mvDestPosition, 0.075f);
                mvRotation = Vector3.Lerp(mvRotation, mvDestRotation, 0.15f);
                mgoCard.transform.position = mvPosition;
                mgoCard.transform.eulerAngles = mvRotation;

                if (Vector3.Distance(mvPosition, mvDestPosition) < 0.001f)
                {
                    meCardState = eCARD_STATE.With_Player;
                    mvRotation = mvDestRotation;
                    mvPosition = mvDestPosition;
                    mgoCard.transform.eulerAngles = mvRotation;
                    mgoCard.transform.position = mvPosition;
                }
                break;
            case eCARD_STATE.Got_Value_Inside_Pack :
                mfTimeInCurStateBeforeAction -= Time.deltaTime;
                if (mfTimeInCurStateBeforeAction < 0.0f)
                {
                    mfTimeInCurStateBeforeAction = 0.0f;
                    meCardState = eCARD_STATE.WaitingAtDistribution;
                }
                break;
            // The return exits OnUpdate. The sound plays once, on the frame the delay runs out.
            case eCARD_STATE.WaitingAtDistribution :
                if (mfDelayForDistribution > 0.0f)
                {
                    mfDelayForDistribution -= Time.deltaTime;
                    return;
                }
                meCardState = eCARD_STATE.Being_Distributed;
                SoundsHandler.instance.PlaySound(eSoundEventType.CardDestribution);
                break;
            case eCARD_STATE.Being_Distributed:
                // At 12.5% per frame a 1-unit deal ends after about 52 frames. Scale and rotation
                // are not snapped, so they can stop short of their targets once With_Player stops
                // the updates.
                mvPosition = Vector3.Lerp(mvPosition, mvDestPosition, 0.125f);
                mvRotation = Vector3.Lerp(mvRotation, mvDestRotation, 0.15f);
                mvCurrentScale = Vector3.Lerp(mvCurrentScale, mvTargetScale, 0.05f);
                mgoCard.transform.position = mvPosition;
                mgoCard.transform.eulerAngles = mvRotation;
                mgoCard.transform.localScale = mvCurrentScale;

                if (Vector3.Distance(mvPosition, mvDestPosition) < 0.001f)
                {
                    meCardState = eCARD_STATE.With_Player;
                }
                break;
            case eCARD_STATE.With_Player:
                break;
            case eCARD_STATE.Seeing_Card:
                if (meCardState == eCARD_STATE.OnPacked_Folding)
                {
                    return;
                }
                // After n frames y is 180 × (1 - 0.9^n), which first passes 179 at frame 50.
                mvRotation = Vector3.Lerp(mvRotation, mvDestRotation, 0.1f);
                mgoCard.transform.eulerAngles = mvRotation;
                // The open target (0, 180, 0) turns the card on y, so the card is open once y
                // passes 179.
                if (mvRotation.y > 179.0f)
                {
                    meCardState = eCARD_STATE.Open;
                }
                break;
            case eCARD_STATE.CLosing_Card:
                if (meCardState == eCARD_STATE.OnPacked_Folding)
                {
                    return;
                }
                mvRotation = Vector3.Lerp(mvRotation, mvDestRotation, 0.1f);
                mgoCard.transform.eulerAngles = mvRotation;
                // Starting from y = 180, the angle decays as 180 × 0.9^n and comes within 0.1 of
                // zero after about 72 frames.
                if (mvRotation.x > 179.0f || Vector3.Distance(mvRotation, mvDestRotation) < 0.1f)
                {
                    meCardState = eCARD_STATE.With_Player;
                }
                break;
            case eCARD_STATE.Open:
                break;  
        }
    }
}
