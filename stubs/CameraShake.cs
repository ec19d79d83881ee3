// Stands in for the Camera Shake package: shakes that displace the camera, summed each frame by
// the CameraShaker on it. Only the position is shaken; rotation strengths are not simulated.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CameraShake
{
    public interface ICameraShake
    {
        bool IsFinished { get; }
        Vector3 Offset { get; }

        void Update(float deltaTime, Transform camera);
    }

    public class CameraShaker : MonoBehaviour
    {
        static CameraShaker instance;
        readonly List<ICameraShake> shakes = new List<ICameraShake>();
        Vector3 lastOffset;

        public static void Shake(ICameraShake shake) => instance.shakes.Add(shake);

        void Awake() => instance = this;

        void Update()
        {
            // Last frame's offset is taken back first, so scripts that move the camera are not fought.
            transform.localPosition -= lastOffset;
            lastOffset = Vector3.zero;
            foreach (ICameraShake shake in shakes)
            {
                shake.Update(Time.deltaTime, transform);
                lastOffset += shake.Offset;
            }
            shakes.RemoveAll(s => s.IsFinished);
            transform.localPosition += lastOffset;
        }

        public static class Presets
        {
            /// <summary>
            /// A short bounce in the camera's plane, in a random direction.
            /// </summary>
            public static void ShortShake2D(float positionStrength, float rotationStrength, float freq, int numBounces)
            {
                var shakeParams = new BounceShake.Params { positionStrength = positionStrength, freq = freq, numBounces = numBounces };
                Shake(new BounceShake(shakeParams, instance.transform.position));
            }
        }
    }

    /// <summary>
    /// A displacement away from the source that bounces numBounces times at freq, each bounce
    /// smaller and the other way, then ends.
    /// </summary>
    public class BounceShake : ICameraShake
    {
        [Serializable]
        public class Params
        {
            public float positionStrength = 0.3f;
            public float freq = 10;
            public int numBounces = 4;
        }

        readonly Params shakeParams;
        readonly Vector3 source;
        Vector2 direction;
        float phase;
        int bounce;

        public BounceShake(Params shakeParams, Vector3 sourcePosition)
        {
            this.shakeParams = shakeParams;
            source = sourcePosition;
        }

        public bool IsFinished => bounce >= shakeParams.numBounces;
        public Vector3 Offset { get; private set; }

        public void Update(float deltaTime, Transform camera)
        {
            if (direction == Vector2.zero)
            {
                direction = camera.position - source;
                if (direction == Vector2.zero) direction = UnityEngine.Random.insideUnitCircle;
                direction.Normalize();
            }
            phase += deltaTime * shakeParams.freq;
            while (phase >= 1 && !IsFinished)
            {
                phase -= 1;
                bounce++;
                direction = direction * -1;
            }
            float size = IsFinished ? 0 : shakeParams.positionStrength * (1 - (float)bounce / shakeParams.numBounces) * MathF.Sin(phase * MathF.PI);
            Offset = (camera.right * direction.x + camera.up * direction.y) * size;
        }
    }
}
