/*
 * Keeps one music player alive across scene loads and crossfades between tracks. PlayTrack fades
 * the current clip out over fadeDuration, swaps in the new clip, and fades back in to the volume
 * the source had in Awake. The first instance becomes MusicManagerStatic and any later copy
 * destroys itself. Start begins the menu theme, and WaveModeManager calls PlayNextWaveModeTrack to
 * step through waveModeTracks in a loop. After each scene load it looks up the player and turns a
 * low-pass filter on when that player's Damagable dies; the next scene load turns the filter off
 * again.
 */
using System;
using System.Collections;
using Systems;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Audio
{
    public class MusicManager : MonoBehaviour
    {
        private static MusicManager _musicManagerStatic;

        public static MusicManager MusicManagerStatic => _musicManagerStatic;
        
        [SerializeField] private AudioSource audioSource;
        private AudioLowPassFilter _muffleEffect;
        
        [SerializeField] private AudioClip menuTheme;
        [SerializeField] private AudioClip[] waveModeTracks;
        
        [SerializeField] public float fadeDuration = 1.5f;

        private int _currentWaveModeTrack;
        private float _targetVolume;
        private float _sourceVolume = 1f;
        private PlayerMovement player;
        private Damagable playerDamagable;
        
        private Coroutine _audioCoroutine;

        private void Awake()
        {
            // A copy arriving with a new scene is destroyed before it reads any volume, so the
            // surviving instance keeps its state and its running coroutine.
            if (_musicManagerStatic == null)
            {
                _musicManagerStatic = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
                return;
            }
            

            // This is the full volume every fade aims at. It is read once here, so a fade that is
            // interrupted part-way never becomes the new target.
            _sourceVolume = audioSource.volume;
        }

        private void Start()
        {
            _audioCoroutine = StartCoroutine(PlayTrack(menuTheme));
            SceneManager.sceneLoaded += OnSceneLoaded;

            // The AudioLowPassFilter must sit on this GameObject. It starts off and is switched on
            // only by ActivateMuffle.
            _muffleEffect = GetComponent<AudioLowPassFilter>();
            _muffleEffect.enabled = false;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            // Each new scene starts unmuffled, then subscribes to the death of whichever player it
            // contains.
            _muffleEffect.enabled = false;
            
            player = FindObjectOfType<PlayerMovement>();
            if (player != null)
            {
                playerDamagable = player.GetComponent<Damagable>();
                playerDamagable.OnDeath += ActivateMuffle;
            }
        }

        private void ActivateMuffle(object sender, EventArgs e)
        {
            _muffleEffect.enabled = true;
        }

        public void PlayNextWaveModeTrack()
        {
            // Stopping the running fade first keeps two coroutines from writing audioSource.volume
            // at the same time.
            if (_audioCoroutine != null)
            {
                StopCoroutine(_audioCoroutine);
            }
            _audioCoroutine = StartCoroutine(PlayTrack(waveModeTracks[_currentWaveModeTrack]));
            // The index moves on after the track starts and wraps to 0. With three tracks the
            // order is 0, 1, 2, 0, and so on.
            _currentWaveModeTrack++;
            if (_currentWaveModeTrack >= waveModeTracks.Length)
            {
                _currentWaveModeTrack = 0;
            }
        }

        IEnumerator PlayTrack(AudioClip audioClip)
        {
            // A null clip leaves the current track playing as it is.
            if (audioClip == null)
            {
                yield break;
            }
            
            //Fade out
            float elapsed = 0f;
            audioSource.volume = _sourceVolume;
            while (elapsed < fadeDuration)
            {
                // elapsed / fadeDuration runs from 0 toward 1. With fadeDuration 1.5 and 0.75
                // seconds elapsed, the volume is half of _sourceVolume.
                audioSource.volume = Mathf.Lerp(_sourceVolume, 0f , elapsed / fadeDuration);
                elapsed += Time.deltaTime;
                yield return null;
            }
            
            // This is set exactly after the loop, because the last Lerp step stops short of the
            // end value.
            audioSource.volume = 0f;
            audioSource.Stop();

            audioSource.clip = audioClip;
            audioSource.Play();

            //Fade In
            elapsed = 0f;
            while (elapsed < fadeDuration)
            {
                audioSource.volume = Mathf.Lerp(0f, _sourceVolume, elapsed / fadeDuration);
                elapsed += Time.deltaTime;
                yield return null;
            }

            audioSource.volume = _sourceVolume;
        }

        
    }
}
