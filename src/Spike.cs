using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class Spike : MonoBehaviour 
{
	[SerializeField]private AudioClip consumeAudioClip;

    private static readonly int CONSUME_HASH = Animator.StringToHash("Consume");


    public Vector2 position
    {
        get { return transform.position; }
    }

	private void OnCollisionEnter2D(Collision2D other)
    {
        Debug.Log("collsion occoured");
        var ball = other.collider.GetComponent<Game.Ball>();
        
        if (ball != null && (!ball.consumed))
        {
            Debug.Log ("consume ball");
            ball.SpikeExplode();
        }
    }
}
