/*
 * Time-stepped animation actions: each Step starts an action on its first call, adds the step to
 * the elapsed time, turns that into progress from 0 to 1 and reports whether progress has reached
 * 1. A sequence passes each step to its current child and moves on when that child finishes. The
 * colour action reads the sprite's colour when it starts and blends it toward the target.
 */
using UnityEngine;

namespace CAnimationFramework.CAction
{
    /// <summary>
    /// One timed step of an animation. Step advances it and says whether it has finished.
    /// </summary>
    public abstract class CAction
    {
        protected float mfDuration;
        protected float mfElapsed;
        private bool mbStarted;

        public virtual bool Step(float dt)
        {
            if (!mbStarted)
            {
                mbStarted = true;
                OnActionStart();
            }
            mfElapsed += dt;
            // A duration of zero or less gives progress 1, so the action finishes on its first
            // Step. Otherwise, 0.2 s elapsed of a 0.5 s duration gives 0.4.
            float fProgress = mfDuration > 0f ? Mathf.Clamp01(mfElapsed / mfDuration) : 1f;
            OnActionUpdate(fProgress);
            return fProgress >= 1f;
        }

        protected virtual void OnActionStart()
        {
        }

        protected abstract void OnActionUpdate(float fProgress);
    }

    /// <summary>
    /// Runs its actions one after another.
    /// </summary>
    public class CSequence : CAction
    {
        private CAction[] marrActions;
        private int miCurrent;

        public static CSequence SequenceWithActions(params CAction[] actions)
        {
            return new CSequence { marrActions = actions };
        }

        public override bool Step(float dt)
        {
            // Several children can finish in one call, such as zero-duration ones, and an empty
            // sequence reports finished at once.
            while (miCurrent < marrActions.Length && marrActions[miCurrent].Step(dt))
            {
                miCurrent++;
                // Time left over from the finished child is dropped. The next child gets a zero
                // step, so it starts and is updated once at progress 0, or at 1 if its duration is
                // zero.
                dt = 0f;
            }
            return miCurrent >= marrActions.Length;
        }

        protected override void OnActionUpdate(float fProgress)
        {
        }
    }

    /// <summary>
    /// Fades a sprite from the colour it has when the action starts to the given colour.
    /// </summary>
    public class CChangeSpriteColorTo : CAction
    {
        private SpriteRenderer mSpriteRenderer;
        private Color mStartColor;
        private Color mTargetColor;

        public static CChangeSpriteColorTo ChangeColor(SpriteRenderer spriteRenderer, Color targetColor, float fDuration)
        {
            return new CChangeSpriteColorTo { mSpriteRenderer = spriteRenderer, mTargetColor = targetColor, mfDuration = fDuration };
        }

        protected override void OnActionStart()
        {
            mStartColor = mSpriteRenderer.color;
        }

        protected override void OnActionUpdate(float fProgress)
        {
            if (mSpriteRenderer != null)
            {
                mSpriteRenderer.color = Color.Lerp(mStartColor, mTargetColor, fProgress);
            }
        }
    }
}
