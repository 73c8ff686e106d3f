/*
 * Moves its own object to the target's position at start and in every frame where they differ, so
 * it tracks the target exactly.
 */
using UnityEngine;

public class Follower : MonoBehaviour {
	[SerializeField] private Transform _target;
	public Transform target {
		get { return _target; }
		set { _target = value; }
	}

	private void Start()
	{
		transform.position = target.position;
	}

	private void Update()
	{
		if (transform.position != target.position) {
			transform.position = target.position;
		}
	}
}
