/*
 * Plays the shared click clip on each UI pointer click, subject to the sound setting.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PlaySoundAtClick : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        AudioManager.PlayClipIfSound(AudioManager.ON_CLICK_CLIP);
    }
}
