using UnityEngine;
using Game;

[RequireComponent(typeof(Collider2D))]
public class LevelFinish : MonoBehaviour 
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        var ball = other.GetComponent<Ball>();
        
        if (ball != null && (!ball.consumed))
        {
            Debug.Log("level finished");
            LevelManager.instance.LevelFinished();
        }
    }
}
