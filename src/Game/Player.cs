/*
 * Drives the player bar. Each physics step it rises at a fixed speed or a height-scaled speed, and
 * it tilts about one of two pivot points while the input controller reports a movement. Awake
 * builds the bar visual from the saved bar choice and wraps both audio sources in players. It also
 * picks screen or accelerometer input from the saved control mode. The inputController setter
 * wires the start and end movement events that set movementType. StartPlaying, Pause, Continue and
 * StopPlaying change currentState and start or stop the movement sound, and FixedUpdate does
 * nothing unless the state is PLAYING.
 */
using Model;
using UnityEngine;

namespace Game
{
    [RequireComponent(typeof(Collider2D))]
    public class Player : MonoBehaviour
    {
        public const string TAG = "Player";

        public const int LAYER = 8;

        public enum State
        {
            NONE,
            PLAYING,
            PAUSED
        }

        public enum SpeedMode
        {
            ARCADE,
            FIXED
        }

        [SerializeField] private Vector2 leftPivot;
        [SerializeField] private Vector2 rightPivot;
        [SerializeField] private float startMoveSpeed;
        [SerializeField] private float moveSpeedInc;
        [SerializeField] private float rotationSpeed;
        [SerializeField] private AudioSource audioSourceForMove;
        [SerializeField] private AudioSource audioSourceForTilt;

        IPlayerInputController _inputController;

        [SerializeField]
        [Range(0f, 90f)]
        private float maxAbsoluteAngle;

        float curHeight;

        IAudioController audioControllerForMove;
        IAudioController audioControllerForTilt;


        IBar selectedBar
        {
            get { return ResourceManager.GetBarForId(PrefManager.GetSelectedBar()); }
        }

        /// <summary>
        /// Maps the z Euler angle into a signed range so tilts to either side compare against
        /// maxAbsoluteAngle: for example 350 degrees becomes -10, while 10 stays 10.
        /// </summary>
        public float rotation
        {
            get
            {
                float angle = transform.eulerAngles.z;
                float absAngle = Mathf.Abs(angle);
                while (absAngle > 360f)
                    absAngle -= 360f;
                angle = Mathf.Sign(angle) * absAngle;
                if (angle > 180f)
                    angle -= 360f;
                return angle;
            }
        }

        /// <summary>
        /// Full width and height of the collider's world-space bounds, since extents are half
        /// sizes.
        /// </summary>
        public Vector2 size => GetComponent<Collider2D>().bounds.extents * 2;

        public PlayerMovementType movementType { get; private set; }

        public IPlayerInputController inputController
        {
            get { return _inputController; }
            // Detaches the handlers from the old controller before attaching them to the new one,
            // so a replaced controller no longer changes movementType. Assigning the same
            // controller again does nothing, which avoids subscribing twice.
            set
            {
                if (_inputController != value)
                {
                    if (_inputController != null)
                    {
                        _inputController.OnStartMovement -= OnStartMovement;
                        _inputController.OnEndMovement -= OnEndMovement;
                    }

                    _inputController = value;

                    if (_inputController != null)
                    {
                        _inputController.OnStartMovement += OnStartMovement;
                        _inputController.OnEndMovement += OnEndMovement;
                    }
                }
            }
        }

        public State currentState { get; private set; }
        public SpeedMode currentSpeedMode { get; set; }

        public ControlMode controlMode
        {
            get { return PrefManager.GetControlMode(); }
        }

        void Awake()
        {
            SetCurrentBar();

            audioControllerForMove = new AudioPlayer(audioSourceForMove);
            audioControllerForTilt = new AudioPlayer(audioSourceForTilt);

            // The mode is read from saved preferences only here; changing it later does not swap
            // the controller unless inputController is set again.
            if (controlMode == ControlMode.Screen)
                inputController = ScreenInputController.current;
            else
                inputController = AccelerometerInputController.current;
        }

        void SetCurrentBar()
        {
            var bar = Instantiate(selectedBar.prefab);
            // Passing false keeps the prefab's local position, rotation and scale relative to the
            // player instead of its world placement.
            bar.transform.SetParent(transform, false);
        }

        public void SetHeight(float height)
        {
            curHeight = height;
        }

        public void SetStartMoveSpeed(float speed)
        {
            startMoveSpeed = speed;
        }

        void FixedUpdate()
        {
            if (currentState != State.PLAYING)
                return;

            // Example in ARCADE: startMoveSpeed 2, curHeight 10 and moveSpeedInc 0.1 give 3 units
            // per second upward; FIXED ignores the height set by SetHeight.
            switch (currentSpeedMode)
            {
                case SpeedMode.ARCADE:
                    transform.position += Vector3.up * (startMoveSpeed + curHeight * moveSpeedInc) * Time.fixedDeltaTime;
                    break;
                case SpeedMode.FIXED:
                    transform.position += Vector3.up * startMoveSpeed * Time.fixedDeltaTime;
                    break;
            }

            switch (movementType)
            {
                case PlayerMovementType.LEFT_UP:
                    float angle = rotation;
                    // Decreasing the angle turns clockwise about z, and the clamp stops it at
                    // -maxAbsoluteAngle.
                    angle = Mathf.Clamp(angle - rotationSpeed * Time.fixedDeltaTime, -maxAbsoluteAngle, maxAbsoluteAngle);

                    // Records the right pivot's world point before rotating, then places the
                    // object so that point stays put, making the bar swing about its right end
                    // instead of its centre.
                    Vector3 pBefore = transform.TransformPoint(rightPivot);
                    transform.position = Quaternion.AngleAxis(angle, Vector3.forward) * -rightPivot + pBefore;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                    break;
                case PlayerMovementType.RIGHT_UP:
                    angle = rotation;
                    angle = Mathf.Clamp(angle + rotationSpeed * Time.fixedDeltaTime, -maxAbsoluteAngle, maxAbsoluteAngle);

                    // Mirror of LEFT_UP: the angle grows toward +maxAbsoluteAngle and the left
                    // pivot is held in place.
                    Vector3 pAfter = transform.TransformPoint(leftPivot);
                    transform.position = Quaternion.AngleAxis(angle, Vector3.forward) * -leftPivot + pAfter;
                    transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

                    break;
            }
        }

        public void StartPlaying()
        {
            currentState = State.PLAYING;
            AudioManager.PlayIfSound(audioControllerForMove, AudioType.EFFECTS);
        }

        public void Pause()
        {
            if (currentState == State.PLAYING)
            {
                currentState = State.PAUSED;

                AudioManager.StopIfSound(audioControllerForMove, AudioType.EFFECTS);
            }
        }

        /// <summary>
        /// Only resumes from PAUSED; after StopPlaying the state is NONE, so StartPlaying is needed
        /// to move again.
        /// </summary>
        public void Continue()
        {
            if (currentState == State.PAUSED)
            {
                currentState = State.PLAYING;

                AudioManager.PlayIfSound(audioControllerForMove, AudioType.EFFECTS);
            }
        }

        /// <summary>
        /// The reported type is ignored: any end event clears movementType, which stops the tilting
        /// in FixedUpdate and leaves the bar at its current angle.
        /// </summary>
        void OnEndMovement(PlayerMovementType type)
        {
            AudioManager.StopIfSound(audioControllerForTilt, AudioType.EFFECTS);
            movementType = PlayerMovementType.NONE;
        }

        void OnStartMovement(PlayerMovementType type)
        {
            AudioManager.PlayIfSound(audioControllerForTilt, AudioType.EFFECTS);
            movementType = type;
        }

        public void StopPlaying()
        {
            currentState = State.NONE;

            AudioManager.StopIfSound(audioControllerForMove, AudioType.EFFECTS);
        }

        /// <summary>
        /// Resets only the rotation, not the position.
        /// </summary>
        public void SetHorizontal()
        {
            transform.rotation = Quaternion.identity;
        }
    }
}
