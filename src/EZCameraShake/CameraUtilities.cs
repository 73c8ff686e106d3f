using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// Utilities class for basic Unity 'math' functions useful in calculating camera shake.
    /// </summary>
    public class CameraUtilities
    {
        /// <summary>
        /// Function for smooth damping vectors in Euler angles.
        /// </summary>
        public static Vector3 SmoothDampEuler(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
        {
            Vector3 result;
            // Each axis uses SmoothDampAngle, so it takes the short way around 360: moving from
            // 350 to 10 degrees travels 20 degrees, not 340. The velocity components are updated
            // in place.
            result.x = Mathf.SmoothDampAngle(current.x, target.x, ref velocity.x, smoothTime);
            result.y = Mathf.SmoothDampAngle(current.y, target.y, ref velocity.y, smoothTime);
            result.z = Mathf.SmoothDampAngle(current.z, target.z, ref velocity.z, smoothTime);
            return result;
        }

        /// <summary>
        /// Function to multiply vectors component-wise.
        /// </summary>
        public static Vector3 MultiplyVectors(Vector3 v, Vector3 w)
        {
            // v is a struct copy, so the caller's vector is unchanged. For example, (1,2,3) and
            // (2,0,-1) give (2,0,-3).
            v.x *= w.x;
            v.y *= w.y;
            v.z *= w.z;
            return v;
        }
    }
}
