/*
 * Pickup hit by a ball's trigger: it changes the ball by its type id, plays its clip if set, and
 * deactivates itself.
 */
using Game;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Diamond : MonoBehaviour {
	[SerializeField] private AudioClip pickupAudioClip;
	[SerializeField] private int typeId = 0;
	private void OnTriggerEnter2D(Collider2D other)
	{
		var ball = other.GetComponent<Ball>();
		if (ball != null) {
			ball.TypeTransform(typeId);
			if (pickupAudioClip != null) {
				AudioManager.PlayClipIfSound(pickupAudioClip, transform.position);
			}

			gameObject.SetActive(false);
		}
	}
}
