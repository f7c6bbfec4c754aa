/*
 * Plays a random clip from moveClips on _movAudioSource each time the PlayerMovement on the same
 * GameObject raises OnPlayerMove.
 */
using System;
using UnityEngine;

namespace Audio
{
    public class PlayerAudio : MonoBehaviour
    {
        private PlayerMovement _playerMovement;

        [SerializeField] private AudioSource _movAudioSource;
        [SerializeField] private AudioClip[] moveClips;

        private void Awake()
        {
            _playerMovement = GetComponent<PlayerMovement>();
        }

        private void Start()
        {
            _playerMovement.OnPlayerMove += PlayMoveSound;
        }

        private void PlayMoveSound(object sender, EventArgs e)
        {
            _movAudioSource.clip = moveClips[UnityEngine.Random.Range(0, moveClips.Length)];
            // Play restarts the source, so a move made while a clip is still sounding cuts that
            // clip off.
            _movAudioSource.Play();
        }
    }
}
