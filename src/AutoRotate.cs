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
        // Turns 5 degrees a second, whatever the frame rate.
        transform.Rotate(mvecRotation * Time.deltaTime * 5);
    }
}
