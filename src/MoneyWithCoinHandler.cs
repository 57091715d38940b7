/*
 * Flies a chip sprite to the table, then on arrival adds its value to the table total, plays the
 * chaal sound, sends a Show action if asked, and destroys itself. AddMoneyToTable must be called
 * right after creation.
 */
using UnityEngine;

public class MoneyWithCoinHandler : MonoBehaviour
{
    Vector3 mvEndPosition;
    Vector3 mvCurPos;

    public TextMesh _textCoinsValue;

    public SpriteRenderer _spriteRenderer;

    private long miChipsValue;
    bool mbOnShow;

    // Use this for initialization
    void Start()
    {
    }

    public void AddMoneyToTable(Vector3 vStartPos, Vector3 vEndPos, long chipsValue, bool bOnShow = false)
    {
        mvEndPosition = vEndPos;

        // The target is nudged 0.0125 units right and 0.0125 units down from the given end point.
        mvEndPosition.y = mvEndPosition.y - 0.0125f;
        mvEndPosition.x = mvEndPosition.x + 0.0125f;
        
        mvCurPos = vStartPos;

        mvEndPosition.z = mvCurPos.z = -1;
        miChipsValue = chipsValue;

        mbOnShow = bOnShow;
    }

    void Update()
    {
        mvCurPos = Vector3.Lerp(mvCurPos, mvEndPosition, Time.deltaTime * 6f);
        transform.position = mvCurPos;

        if(Vector3.Distance(mvCurPos, mvEndPosition) < 0.001f)
        {
            // The value is added only on arrival, not when the chip is launched.
            TeenPattiGameplayHandler.Instance.AddToChipsOnTheTable(miChipsValue);
            if(mbOnShow)
            {
                NetworkInterfaceHandler.Instance.SendEventPlayerAction(ePlayerStepType.Show, false);
            }
            SoundsHandler.instance.PlaySound(eSoundEventType.SelfPlayerChaal);
            Destroy(gameObject);
        }

    }
}
