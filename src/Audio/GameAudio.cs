/*
 * Plays a random clip from moveClips each time the WaveModeManager on the same GameObject raises
 * ClockTimeTickEvent. That event fires once per second of the countdown before each wave.
 */
using System;
using Game;
using UnityEngine;

namespace Audio
{
    public class GameAudio : MonoBehaviour
    {
        private WaveModeManager _waveModeManager;
        
        [SerializeField] private AudioSource waveModeAudioSource;
        [SerializeField] private AudioClip[] moveClips;

        private void Awake()
        {
            _waveModeManager = GetComponent<WaveModeManager>();
        }

        private void Start()
        {
            _waveModeManager.ClockTimeTickEvent += ClockTimeChange;
        }

        private void ClockTimeChange(object sender, EventArgs e)
        {
            // An empty moveClips makes this index throw, because Random.Range(0, 0) returns 0.
            waveModeAudioSource.clip = moveClips[UnityEngine.Random.Range(0, moveClips.Length)];
            waveModeAudioSource.Play();
        }
    }
}
