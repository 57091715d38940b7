/*
 * Moves a child object from its starting local position along _MoveBy, shaped by _AnimationCurve
 * over _Duration seconds, then snaps it back and waits again. A two-state machine in Update shares
 * the counter mfCount between the wait and the sweep, and the wait length is chosen again at
 * random after each sweep.
 */
using UnityEngine;

public class GlossyEffect : MonoBehaviour {
    public GameObject _GlossyEffect;
    public Vector3 _MoveBy = new Vector3(2.0f, 0.0f, 0.0f);

    enum eGlossyEffectState {
        Waiting,
        Animating
    }
    private eGlossyEffectState mState;

    public AnimationCurve _AnimationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
    public float _Duration = 1.0f;

    public float _Delay = 1.0f;
    public float _DelayRandomness = 1.0f;

    private float mfCount = 0.0f;

    private Vector3 mOriginalPos = new Vector3(0, 0, 0);

    private float mfDelay = 0.0f;

    void Start() {
        mOriginalPos = _GlossyEffect.transform.localPosition;
        mState = eGlossyEffectState.Waiting;
        // The wait lies between _Delay and _Delay + _DelayRandomness. For example, 1 and 1 give 1
        // to 2 seconds.
        mfDelay = _Delay + Random.Range(0.0f, _DelayRandomness);
    }

    void Update() {
        switch (mState) {
            case eGlossyEffectState.Waiting:
                mfCount += Time.deltaTime;
                if (mfCount >= mfDelay) {
                    mState = eGlossyEffectState.Animating;
                    mfCount = 0.0f;
                }
                break;
            case eGlossyEffectState.Animating:
                // update count and set it
                mfCount += Time.deltaTime;
                // With _Duration at zero the division gives infinity, which ends the sweep on its
                // first frame.
                float fCountVal = (mfCount / _Duration);

                // if val is negative ; reset it to the original position
                if (fCountVal < 0.0f) {
                    fCountVal = 0.0f;
                    _GlossyEffect.transform.localPosition = mOriginalPos;
                }
                else if (fCountVal >= 1.0f) {
                    // animation finished ; reset and wait for the next delay
                    mState = eGlossyEffectState.Waiting;
                    mfCount = 0.0f;
                    fCountVal = 0.0f;
                    _GlossyEffect.transform.localPosition = mOriginalPos;

                    mfDelay = _Delay + Random.Range(0.0f, _DelayRandomness);
                }
                else {
                    float fVal = _AnimationCurve.Evaluate(fCountVal);
                    // The curve scales the offset. A curve value of 0.5 with _MoveBy (2,0,0)
                    // places the object one unit right of its start.
                    _GlossyEffect.transform.localPosition = mOriginalPos + (_MoveBy * fVal);
                }
                break;
        }
    }
}
