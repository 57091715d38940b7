/*
 * Shows a timed speech bubble for a player, either as wrapped text or as one of six emoji sprites
 * chosen by keyword. ShowText resets the visible countdown, and Update runs that countdown down
 * and deactivates the object when it ends. An emoji fades in and out through a shared action set,
 * and any earlier set is stopped before the new one starts. Long text is cut to a maximum length
 * and split onto two lines at a space.
 */
using UnityEngine;
using System.Collections;
using CAnimationFramework.CAction;

public class SpeechBubble : MonoBehaviour 
{
    public TextMesh _Text;
    public float _speechBubbleVisibleTime = 5;
    /// <summary>
    /// Guards the one-time colour reset in ShowText.
    /// </summary>
    bool firstTimeDone = false;
    private CActionSet mSet;

    SpriteRenderer mSpriteRenderer;
    MeshRenderer mMeshRendererText;

    public Sprite[] _EmojiArray;
    public SpriteRenderer _Emoji;
	
    /// <summary>
    /// Seconds left before Update hides the bubble; -1 means no countdown is running.
    /// </summary>
    public float mfCurSpeechBubbleVisibleTime = -1f;

    // Use this for initialization
    void Start () 
    {
        mSpriteRenderer = GetComponent<SpriteRenderer>();
        mMeshRendererText = _Text.GetComponent<MeshRenderer>();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // The countdown runs only while positive, so the hide happens once; e.g. 5 seconds at 0.02
        // s per frame hides after about 250 frames.
        if (gameObject.activeSelf && mfCurSpeechBubbleVisibleTime > 0)
        {
            mfCurSpeechBubbleVisibleTime -= Time.deltaTime;
            if (mfCurSpeechBubbleVisibleTime < 0)
            {
                mfCurSpeechBubbleVisibleTime = -1;
                gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// After _speechBubbleVisibleTime seconds, makes sprite and text fully transparent, deactivates
    /// the object and clears the countdown.
    /// </summary>
    IEnumerator IHideTextAfterDelay()
    {
        yield return new WaitForSeconds(_speechBubbleVisibleTime);
        mSpriteRenderer.color = new Color(0, 0, 0, 0);
        mMeshRendererText.material.color = new Color(0, 0, 0, 0);
        gameObject.SetActive(false);

        mfCurSpeechBubbleVisibleTime = -1;

    }

    public void ShowText(string text)
    {
        // The countdown is reset before the emoji check, so it applies to both emoji and text.
        mfCurSpeechBubbleVisibleTime =  _speechBubbleVisibleTime;

        if(isEmoji(text))
        {
            ShowEmoji(text);
            return;
        }

        // Text longer than 21 characters, counting the added space, is cut to 39 characters plus
        // ".." and then broken at the last space at or before index 21.
        text = text + " ";
        if (text.Length > 21)
        {
            if (text.Length > 39)
                text = text.Substring(0, 39) + "..";

            int iStartIndex = 21;
            Debug.Log(" Input text : " + text);

            // Walks back from index 21 to the nearest space; if there is none it stops at 0,
            // giving an empty first line. E.g. with a space at index 15, the first line is
            // characters 0 to 14 and the second line starts with that space.
            while (text[iStartIndex] != ' ' && iStartIndex != 0)
            {
                Debug.Log(" reading : " + text[iStartIndex]);
                iStartIndex--;
            }

            // The trailing space is dropped; only text cut above ends with "..".
            text = text.Substring(0,  iStartIndex) + "\n" + text.Substring(iStartIndex).TrimEnd();
        }

        gameObject.SetActive(true);
        // The renderers are fetched again because this method can be called before Start has
        // cached them.
        mSpriteRenderer = GetComponent<SpriteRenderer>();

        mMeshRendererText = _Text.GetComponent<MeshRenderer>();

        _Text.text = text;

        // On the first call both colours are set to transparent white and then overwritten just
        // below with opaque white.
        if (!firstTimeDone)
        {
            firstTimeDone = true;
            mSpriteRenderer.color = new Color(1, 1, 1, 0);

            mMeshRendererText.material.color = new Color(1 , 1 , 1, 0);

        }

        mSpriteRenderer.color = new Color(1, 1, 1, 1);

        mMeshRendererText.material.color = new Color(1, 1, 1, 1);
    }

    public bool isEmoji(string strMessage)
    {
        switch (strMessage)
        {
            case "cool":
            case "goodjob":
            case "laugh":
            case "like":
            case "love":
            case "angry":
                return true;

        }

        return false;
    }

    public void ShowEmoji(string text)
    {
        switch (text)
        {
            case "cool":
                _Emoji.sprite = _EmojiArray[0];
                break;
            case "goodjob":
                _Emoji.sprite = _EmojiArray[1];
                break;
            case "laugh":
                _Emoji.sprite = _EmojiArray[2];
                break;
            case "like":
                _Emoji.sprite = _EmojiArray[3];
                break;
            case "love":
                _Emoji.sprite = _EmojiArray[4];
                break;
            case "angry":
                _Emoji.sprite = _EmojiArray[5];
                break;
                
            default:
            _Emoji.sprite = _EmojiArray[0];
                break;
        }

        // The emoji fades in over 0.5 s and then fades out over the visible time, e.g. 5.5 s in
        // all with the default of 5.
        CChangeSpriteColorTo first = CChangeSpriteColorTo.ChangeColor(_Emoji, new Color(1, 1, 1, 1), 0.5f);

        CChangeSpriteColorTo sec = CChangeSpriteColorTo.ChangeColor(_Emoji, new Color(1, 1, 1, 0), _speechBubbleVisibleTime);

        CSequence seq = CSequence.SequenceWithActions(first, sec);
        // A fade still running from an earlier emoji is stopped first.
        StopAllActions();
        CActionSet set = CActionSet.CreateWithMainAction(seq, null, eActionUpdateMode.Update, eActionTimeMode.FPSDependant);
        mSet = set;
        CSharedActionsHandler.Instance.RunActionSet(set);
    }



    /// <summary>
    /// Clears the stored set and hides the object, but only if it is still active.
    /// </summary>
    void ActionComplete()
    {
        if (gameObject.activeSelf)
        {
            mSet = null;
            gameObject.SetActive(false);
        }
    }

    void StopAllActions()
    {
        if (mSet != null)
        {
            CSharedActionsHandler.Instance.StopActionSet(mSet);
            mSet = null;
        }
    }
}
