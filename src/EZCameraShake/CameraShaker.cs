using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Shakes the camera it sits on: each frame the live shakes' offsets are added to the camera's
    /// rest position and rotation.
    /// </summary>
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        Vector3 restPosition, restRotation;
        readonly List<CameraShakeInstance> cameraShakeInstances = new List<CameraShakeInstance>();

        void Awake()
        {
            Instance = this;
            restPosition = transform.localPosition;
            restRotation = transform.localEulerAngles;
        }

        void Update()
        {
            Vector3 positionShake = Vector3.zero, rotationShake = Vector3.zero;
            for (int i = 0; i < cameraShakeInstances.Count; i++)
            {
                var shake = cameraShakeInstances[i];
                if (shake.IsInactive && shake.DeleteOnInactive)
                {
                    cameraShakeInstances.RemoveAt(i--);
                    continue;
                }
                var noise = shake.UpdateShake(Time.deltaTime);
                positionShake += CameraUtilities.MultiplyVectors(noise, shake.PositionInfluence);
                rotationShake += CameraUtilities.MultiplyVectors(noise, shake.RotationInfluence);
            }
            transform.localPosition = restPosition + positionShake;
            transform.localEulerAngles = restRotation + rotationShake;
        }

        /// <summary>
        /// Starts a shake that holds until it is faded out.
        /// </summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            return ShakeOnce(magnitude, roughness, fadeInTime, 0);
        }

        /// <summary>
        /// Shakes once: fades in, then out.
        /// </summary>
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            var shake = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime);
            cameraShakeInstances.Add(shake);
            return shake;
        }
    }
}
