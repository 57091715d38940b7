using System.Collections;
using UnityEngine;

/// <summary>
/// A screen element: shows itself with a short entry animation and hides with an exit animation,
/// telling its manager when each ends. A new animation replaces one still running.
/// </summary>
public class GUIItem : MonoBehaviour
{
    [HideInInspector]
    public GUIItemsManager _Manager;
    public float _AnimationTime = 0.25f;

    public void BeginEntryAnimation()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        StartCoroutine(IEntryAnimation());
    }

    public void BeginExitAnimation()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            OnExitEnded();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(IExitAnimation());
    }

    IEnumerator IEntryAnimation()
    {
        yield return new WaitForSeconds(_AnimationTime);
        if (_Manager != null)
        {
            _Manager.OnEntryAnimationCompleted();
        }
    }

    IEnumerator IExitAnimation()
    {
        yield return new WaitForSeconds(_AnimationTime);
        gameObject.SetActive(false);
        OnExitEnded();
    }

    void OnExitEnded()
    {
        if (_Manager != null)
        {
            _Manager.OnExitAnimationCompleted();
        }
    }
}
