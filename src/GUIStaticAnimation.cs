using UnityEngine;

/// <summary>
/// Base of the looping animations that play on their own from Start; subclasses move the object in
/// DoAnimation.
/// </summary>
public class GUIStaticAnimation : MonoBehaviour
{
    public bool _BackToOriginalOnStop = true;

    protected bool mbIsAnimating;
    protected float mTime;

    void Start()
    {
        StartAnimation();
    }

    void Update()
    {
        if (mbIsAnimating)
        {
            DoAnimation(Time.deltaTime);
        }
    }

    public virtual void StartAnimation()
    {
        mbIsAnimating = true;
    }

    public virtual void StopAnimating()
    {
        mbIsAnimating = false;
    }

    protected virtual void DoAnimation(float dt)
    {
    }
}
