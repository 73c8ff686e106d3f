using System;
using UnityEngine;

/// <summary>
/// Runs an action once, in the first frame its condition holds, then destroys itself. It survives
/// scene loads while it waits.
/// </summary>
public class LateCall : MonoBehaviour {
	public delegate bool Condition();

	private Condition condition;
	private Action action;

	public static LateCall Create()
	{
		var go = new GameObject(nameof(LateCall));
		DontDestroyOnLoad(go);
		return go.AddComponent<LateCall>();
	}

	public void Call(Condition condition, Action action)
	{
		this.condition = condition;
		this.action = action;
	}

	private void Update()
	{
		if (condition == null || !condition()) return;
		condition = null;
		action?.Invoke();
		Destroy(gameObject);
	}
}
