/*
 * Sets the attached camera's orthographic size once, in Awake, so that the fixed world size spans
 * the screen height or the screen width.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AutoCameraSizer : MonoBehaviour {

    public const float WORLD_SIZE = 5.859375f;

    public enum Mode {
        VERTICAL_FIT,
        HORIZONTAL_FIT
    }
    [SerializeField]
    Mode mode;

    Camera mCamera;

    void Awake() {
        mCamera = GetComponent<Camera>();
        if(mode == Mode.VERTICAL_FIT) {
            mCamera.orthographicSize = WORLD_SIZE / 2f;
        } else {
            // Orthographic size is half the visible height, so multiplying by height/width makes
            // the visible width equal WORLD_SIZE.
            float aspectRatio = (float) Screen.height / Screen.width;
            mCamera.orthographicSize = aspectRatio * WORLD_SIZE * 0.5f;
        }
    } 
} 
