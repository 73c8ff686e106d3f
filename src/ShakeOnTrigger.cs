/*
 * Keeps one silent camera shake that fades in over 1 second when the player enters this trigger
 * and out over 3 when it leaves.
 */
using UnityEngine;
using EZCameraShake;

public class ShakeOnTrigger : MonoBehaviour
{
    private CameraShakeInstance _shakeInstance;
    // Use this for initialization
    void Start()
    {
        _shakeInstance = CameraShaker.Instance.StartShake(2f, 15f, 2f);
        // A zero-length fade-out silences it at once; keeping it when inactive lets later fade-ins
        // reuse it.
        _shakeInstance.StartFadeOut(0);
        _shakeInstance.DeleteOnInactive = false;
      
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag(Game.Player.TAG))
        {
            _shakeInstance.StartFadeIn(1);
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (c.CompareTag(Game.Player.TAG))
        {
            _shakeInstance.StartFadeOut(3);
        }
    }
}
