/*
 * Offsets the object's local position from where it stood when StartAnimation ran, by _Range
 * scaled with a curve sampled over a repeating one-unit time cycle.
 */
using UnityEngine;

public class GUIStaticAnimationPosition : GUIStaticAnimation {
    public Vector3 _Range = new Vector3(2,2,2);
    /// <summary>
    /// This default holds 1 everywhere, so the object sits still at origin plus the full _Range.
    /// </summary>
    public AnimationCurve _Curve = AnimationCurve.Linear(0,1,1,1);

    private Vector3 mOriginal;
    private Transform mTransform;
    private float mfEval;

    public override void StartAnimation(){
        mTransform = this.transform;
        mbIsAnimating = true;
        mOriginal = this.transform.localPosition;
    }

    public override void StopAnimating(){
        mbIsAnimating = false;
        if(_BackToOriginalOnStop){
            this.transform.localPosition = mOriginal;
        }
    }

    protected override void DoAnimation(float dt){
        mTime += dt;
        if(mTime>=1){
            // Subtracting one keeps the overshoot, so 0.9 plus 0.3 becomes 0.2.
            mTime--;
        }
        mfEval = _Curve.Evaluate(mTime);
        mTransform.localPosition = mOriginal + _Range * mfEval;
    }
}
