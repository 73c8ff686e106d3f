/*
 * Turns held mouse or touch input into left or right movement, by which half of the screen is
 * pressed. It reports none when nothing is held or the press is over UI. The static current
 * property creates a new object with this component on first use if no instance has run Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenInputController : PlayerInputController
{
	private static ScreenInputController _current;

	public static ScreenInputController current {
		get {
			if (_current == null) {
				_current = Create();
			}

			return _current;
		}
	}

	private void Awake()
	{
		_current = this;
	}

	protected override void Update()
	{
		if (Input.GetMouseButton(0)) {
			// The first touch's id, or the mouse's (-1) where there is no touch; taps over UI are
			// ignored for steering.
			if (EventSystem.current.IsPointerOverGameObject(Input.touchCount > 0 ? Input.GetTouch(0).fingerId : -1) == false) {
				// Strictly greater than half the width means right, so the exact centre counts as
				// left.
				currentMovementType = Input.mousePosition.x > (Screen.width / 2f)
					? PlayerMovementType.RIGHT
					: PlayerMovementType.LEFT;
			} else {
				currentMovementType = PlayerMovementType.NONE;
			}
		} else {
			currentMovementType = PlayerMovementType.NONE;
		}
	}

	public static ScreenInputController Create()
	{
		var go = new GameObject("ScreenInputController");
		return go.AddComponent<ScreenInputController>();
	}
}
