/*
 * Turns the device's sideways tilt into left, right or no movement for the base input controller.
 * The static accessor creates a new instance when none is stored, and every instance records
 * itself as current when it wakes.
 */
using UnityEngine;

public class AccelerometerInputController : PlayerInputController {

    static AccelerometerInputController _current;

    public float minAccelerometerAcceleration { get; set; } = .1f;

    public static AccelerometerInputController current {
        get {
            if(_current == null) {
                _current = Create();
            }
            return _current;
        }
    }

    void Awake() {
        _current = this;
    }

    protected override void Update() {
        // Readings below the threshold count as no movement. With the default 0.1, an x of -0.05
        // gives NONE and -0.3 gives LEFT.
        if(Mathf.Abs(Input.acceleration.x) >= minAccelerometerAcceleration) {
            float sign = Mathf.Sign(Input.acceleration.x);
            currentMovementType = sign < 0 ? PlayerMovementType.LEFT : PlayerMovementType.RIGHT;
        } else {
            currentMovementType = PlayerMovementType.NONE;
        }
    }

    public static AccelerometerInputController Create(Transform parent = null) {
        var go = new GameObject(nameof(AccelerometerInputController));
        go.transform.parent = parent;
        return go.AddComponent<AccelerometerInputController>();
    }
}
