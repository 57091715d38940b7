/*
 * Eases an indicator from a start point to an end point set by SetParams, then spawns the burst
 * prefab there and destroys itself.
 */
using UnityEngine;

public class ForcedShowIndicatorHandler : MonoBehaviour
{
    Vector3 mvEndPosition;
    Vector3 mvCurPos;

    public TextMesh _textCoinsValue;

    public SpriteRenderer _spriteRenderer;
    public GameObject _BurstParticle;

    private long miChipsValue;
    bool mbOnShow;

    // Use this for initialization
    void Start()
    {
    }

    public void SetParams(Vector3 vStartPos, Vector3 vEndPos)
    {
        transform.position = vStartPos;
        mvEndPosition = vEndPos;
        mvCurPos = vStartPos;

        mvEndPosition.z = mvCurPos.z = -1;
    }

    void Update()
    {
        // Each frame covers deltaTime×6 of the remaining gap, about 10% at 60 fps, so it never
        // lands exactly and needs the distance check below.
        mvCurPos = Vector3.Lerp(mvCurPos, mvEndPosition, Time.deltaTime * 6f);
        transform.position = mvCurPos;

        if(Vector3.Distance(mvCurPos, mvEndPosition) < 0.001f)
        {
            Instantiate(_BurstParticle, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }

    }
}
