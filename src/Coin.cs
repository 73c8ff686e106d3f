/*
 * Collectible hit by a ball's trigger: if that ball is not consumed, the coin hides itself, adds
 * one coin to the stored total and plays its clip if one is set.
 */
using Game;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Coin : MonoBehaviour {
	[SerializeField] private AudioClip consumeAudioClip;
	public Vector2 position => transform.position;

	private void OnTriggerEnter2D(Collider2D other)
	{
		Debug.Log("collsion occoured");
		var ball = other.GetComponent<Ball>();
		if (ball != null && ball.consumed == false) {
			Debug.Log("consume coin");
			gameObject.SetActive(false);
			PrefManager.AddCoins(1);
			if (consumeAudioClip != null) {
				AudioManager.PlayClipIfSound(consumeAudioClip,transform.position);
			}
		}
	}
}
