/*
 * Runs one constant camera shake and fades it with distance from Player each frame.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeByDistance : MonoBehaviour
{
    public GameObject Player;
    public float Distance = 10f;
    private CameraShakeInstance _shakeInstance;

    void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2f, 14f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
        float scale = Vector3.Distance(Player.transform.position, transform.position);
        // Distance 2.5 with range 10 gives 0.75; at 10 or beyond it is 0.
        _shakeInstance.ScaleMagnitude = 1 - Mathf.Clamp01((scale / Distance));
    }
}
