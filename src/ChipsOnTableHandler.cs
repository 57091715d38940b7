/*
 * Moves the chips sprite toward a target and fades it out, as a small state machine. SetState sets
 * up a state at once, and LateUpdate animates whichever state is current. OnTable returns the
 * chips to the world origin at full opacity. MovingTowardsPlayer glides them toward _vTargetPos,
 * then switches itself to HandingOverToPlayer, which fades the sprite and the text to transparent.
 * The instance registers itself as the static Instance in Start.
 */
using UnityEngine;

public class ChipsOnTableHandler : MonoBehaviour
{
    
    /// <summary>
    /// Assigned in Start, so Instance is null until this object's Start has run.
    /// </summary>
    private static ChipsOnTableHandler minstance;
    public GameObject _winningPlayer;

    private eChipsStateOnTable meChipsState;

    public TextMesh _textChipsValue;
    public SpriteRenderer _ChipsSprite;
    public GameObject _bgForChipsValue;

    private MeshRenderer mRenderer;
    private Vector3 mvCurPos = Vector3.zero;
    public Vector3 _vTargetPos = Vector3.zero;

    private Color mCurCol = Color.white; 

	// Use this for initialization
    void Start()
    {
        mvCurPos = transform.position;
        mCurCol.a = 0.95f;
        _ChipsSprite.color = mCurCol;
        minstance = this;
	}

    public static ChipsOnTableHandler Instance
    {
        get
        {
            return minstance;
        }
    }

    public void SetState(eChipsStateOnTable state)
    {
        meChipsState = state;
        switch (meChipsState)
        {
            case eChipsStateOnTable.OnTable :
                            // OnTable places the chips at the world origin, fully opaque, with
                            // empty value text.
                            mvCurPos = Vector3.zero;
                            transform.position = mvCurPos;
                            _textChipsValue.text = string.Empty;
                            _bgForChipsValue.SetActive(true);
                            
                            mCurCol = Color.white;
                            _ChipsSprite.color = mCurCol;
                            _textChipsValue.color = mCurCol;
                break;

            case eChipsStateOnTable.HandingOverToPlayer:
                break;
            case eChipsStateOnTable.MovingTowardsPlayer:
                            meChipsState = eChipsStateOnTable.MovingTowardsPlayer;
                            _bgForChipsValue.SetActive(false);
                break;
        }
    }

	// Update is called once per frame
	void LateUpdate ()
    {
        switch (meChipsState)
        {
            case eChipsStateOnTable.OnTable:
                break;
            case eChipsStateOnTable.MovingTowardsPlayer:
                // Both z values are pinned to -0.8 every frame, so only x and y move.
                _vTargetPos.z = -0.8f;
                mvCurPos.z = -0.8f;
                // The step is fixedDeltaTime × 4 whatever the frame rate. With a 0.02 fixed step,
                // each frame covers 8% of the remaining distance.
                mvCurPos = Vector3.Lerp(mvCurPos,_vTargetPos, Time.fixedDeltaTime * 4.0f);
                transform.position = mvCurPos;
                if (Vector3.Distance(mvCurPos, _vTargetPos) < 0.001f)
                {
                    meChipsState = eChipsStateOnTable.HandingOverToPlayer;
                }
                break;
            case eChipsStateOnTable.HandingOverToPlayer:
                // Alpha falls by 1.5 per second, so full white fades out in about 0.67 s. Alpha
                // then stays clamped at 0 and the state never changes again.
                mCurCol.a -= Time.deltaTime * 1.5f;
                if (mCurCol.a < 0.0f)
                {
                    mCurCol.a = 0.0f;
                }
                _ChipsSprite.color = mCurCol;
                _textChipsValue.color = mCurCol;
                break;
            default :
                break;

        }
	}

    private void CoinsFadeComplete()
    {
    }
}
