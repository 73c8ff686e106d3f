/*
 * Triggers a one-off camera shake, with no fade-in and the configured fade-out, on each frame the
 * left Shift key goes down.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnKeyPress : MonoBehaviour
{
    public float Magnitude = 2f;
    public float Roughness = 10f;
    public float FadeOutTime = 5f;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            CameraShaker.Instance.ShakeOnce(Magnitude, Roughness, 0f, FadeOutTime);
        }
    }
}
