using UnityEngine;

namespace EZCameraShake
{
    /// <summary>
    /// One running shake: noise of the given magnitude and roughness, scaled by a fade that rises over
    /// the fade-in time and falls over the fade-out time.
    /// </summary>
    public class CameraShakeInstance
    {
        public float Magnitude;
        public float Roughness;
        public Vector3 PositionInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        public Vector3 RotationInfluence = new Vector3(1, 1, 1);

        /// <summary>
        /// Scales the magnitude, e.g. by the distance to the player.
        /// </summary>
        public float ScaleMagnitude = 1;

        /// <summary>
        /// Removes the shake from the shaker once it has faded out.
        /// </summary>
        public bool DeleteOnInactive = true;

        float fadeInDuration, fadeOutDuration, currentFade;
        bool fadingIn, sustain, fadedOut;
        float tick = Random.Range(-100f, 100f);

        /// <summary>
        /// A shake without a fade-out time holds until StartFadeOut.
        /// </summary>
        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Magnitude = magnitude;
            Roughness = roughness;
            fadeOutDuration = fadeOutTime;
            StartFadeIn(fadeInTime);
            sustain = fadeOutTime <= 0;
        }

        public bool IsInactive
        {
            get { return fadedOut; }
        }

        public void StartFadeIn(float fadeInTime)
        {
            fadeInDuration = fadeInTime;
            fadingIn = fadeInTime > 0;
            sustain = true;
            fadedOut = false;
            if (!fadingIn)
                currentFade = 1;
        }

        public void StartFadeOut(float fadeOutTime)
        {
            fadeOutDuration = fadeOutTime;
            fadingIn = false;
            sustain = false;
            if (fadeOutTime <= 0)
            {
                currentFade = 0;
                fadedOut = true;
            }
        }

        /// <summary>
        /// Advances the shake by deltaTime and returns its offset for this frame.
        /// </summary>
        public Vector3 UpdateShake(float deltaTime)
        {
            if (fadingIn)
            {
                currentFade = Mathf.Min(1, currentFade + deltaTime / fadeInDuration);
                fadingIn = currentFade < 1;
            }
            else if (!sustain && currentFade > 0)
            {
                currentFade = Mathf.Max(0, currentFade - deltaTime / fadeOutDuration);
                fadedOut = currentFade <= 0;
            }

            tick += deltaTime * Roughness;
            var noise = new Vector3(Mathf.PerlinNoise(tick, 0) - .5f, Mathf.PerlinNoise(0, tick) - .5f, Mathf.PerlinNoise(tick, tick) - .5f);
            return noise * Magnitude * ScaleMagnitude * currentFade;
        }
    }
}
