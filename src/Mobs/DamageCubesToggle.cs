/*
 * Switches a damage cube object on and off. Switching it on also shakes the camera at Laser
 * intensity and plays a random clip from the PlaySound on the same GameObject.
 */
using Audio;
using Player;
using UnityEngine;

namespace Mobs
{
    public class DamageCubesToggle : MonoBehaviour
    {
        [SerializeField] private GameObject damageCube;
        private PlaySound playSound;

        private void Start()
        {
            playSound = GetComponent<PlaySound>();
        }

        public void EnableDamageCube()
        {
            damageCube.SetActive(true);
            CameraShake.CameraShakeStatic.ShakeCam(CameraShake.ShakeIntensity.Laser);
            playSound.PlayRandomClip(transform.position);
        }
    
        public void DisableDamageCube()
        {
            damageCube.SetActive(false);
        }
    }
}
