using UnityEngine;

public class AutoRotate : MonoBehaviour
{

    Vector3 mvecRotation = new Vector3(0, 0, 1);

    // Use this for initialization
    void Start()
    {
    }

    void LateUpdate()
    {
        // Turns 5*fixedDeltaTime degrees per frame, e.g. 0.1° at 0.02, whatever the frame rate.
        transform.Rotate(mvecRotation * Time.fixedDeltaTime * 5);
    }
}
