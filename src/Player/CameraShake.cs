using System.Collections;
using UnityEngine;

namespace Player
{
    public class CameraShake : MonoBehaviour
    {
        public static CameraShake CameraShakeStatic;

        /// <summary>
        /// Weakest to strongest.
        /// </summary>
        public enum ShakeIntensity
        {
            Lowest,
            Low,
            Laser
        }

        [SerializeField] private float[] magnitudes = { 0.05f, 0.1f, 0.3f };
        [SerializeField] private float duration = 0.2f;

        private Vector3 _restPosition;
        private Coroutine _shakeCoroutine;

        private void Awake()
        {
            CameraShakeStatic = this;
        }

        /// <summary>
        /// A new shake replaces the running one and keeps its rest position.
        /// </summary>
        public void ShakeCam(ShakeIntensity intensity)
        {
            if (_shakeCoroutine != null)
            {
                StopCoroutine(_shakeCoroutine);
            }
            else
            {
                _restPosition = transform.position;
            }
            _shakeCoroutine = StartCoroutine(Shake(magnitudes[(int)intensity]));
        }

        IEnumerator Shake(float magnitude)
        {
            for (float elapsed = 0f; elapsed < duration; elapsed += Time.deltaTime)
            {
                transform.position = _restPosition + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f)) * magnitude;
                yield return null;
            }

            transform.position = _restPosition;
            _shakeCoroutine = null;
        }
    }
}
