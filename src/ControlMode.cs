/// <summary>
/// LEFT_RIGHT (the settings' name) is the Screen mode: touches on the screen halves. SWIP uses the
/// accelerometer.
/// </summary>
public enum ControlMode {
	Screen,
	SWIP,
	LEFT_RIGHT = Screen
}
