/*
 * Runs wave mode. Before each wave, a countdown ticks once per second: it raises WaveStartingIn
 * and ClockTimeTickEvent, shakes the camera, and is preceded by a switch to the next music track.
 * Enemies are then spawned one by one at random spawn points kept away from the player. Update
 * waits until a wave has fully spawned and no BaseEnemy is left, then starts the next wave with a
 * three-second countdown. After the last wave it freezes time and raises GameFinish. The die is
 * rolled only before the first wave, and each countdown subscribes a one-shot DiceRollEnd handler
 * that spawns the current wave once more.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Audio;
using Mobs.EnemyBase;
using Player;
using UnityEngine;

namespace Game
{
    public class WaveModeManager : MonoBehaviour
    {
        public event EventHandler WaveStarted;
        public event EventHandler<int> WaveStartingIn;
        public event EventHandler GameFinish;
        public event EventHandler ClockTimeTickEvent;
        
        [SerializeField] private List<Wave> waves;
        [SerializeField] private int waveDelay = 1;
        [SerializeField] private float minDistanceToPlayerToSpawn = 3;
        
        private List<SpawnPoint> _spawnPoints;
        /// <summary>
        /// Index into waves; Update moves it forward when a wave is cleared.
        /// </summary>
        public int currentWave = 0;
        /// <summary>
        /// Set only after SpawnWave has placed every enemy. This stops Update from moving on in a
        /// gap between spawns when no enemies happen to be alive.
        /// </summary>
        private bool _canSpawnNewWave;
        
        private DiceManager _diceManager;
        private PlayerAttack _playerAttack;
        private CameraShake _cameraShake;
        private bool _firstTime = true;
        
        private void Start()
        {
            currentWave = 0;
            _spawnPoints = FindObjectsOfType<SpawnPoint>().ToList();
            _diceManager = FindObjectOfType<DiceManager>();
            _playerAttack = FindObjectOfType<PlayerAttack>();
            StartCoroutine(StartNewWaveWithCounter());
            _cameraShake = CameraShake.CameraShakeStatic;
        }

        IEnumerator StartNewWaveWithCounter(int overrideDelay = 0)
        {
            yield return new WaitForSeconds(0.01f);
            MusicManager.MusicManagerStatic.PlayNextWaveModeTrack();
            // An overrideDelay of 0 or less falls back to waveDelay.
            int delay = overrideDelay > 0 ? overrideDelay : waveDelay;
            // Runs delay+1 ticks that report delay down to 0. With delay 3, WaveStartingIn gets 3,
            // 2, 1 and 0 over four seconds.
            for (int i = (delay+1); i > 0; i--)
            {
                OnWaveStartingIn(i-1);
                OnClockTimeTickEvent();
                _cameraShake.ShakeCam(CameraShake.ShakeIntensity.Lowest);
                yield return new WaitForSeconds(1f);
            }

            if (_firstTime)
            {
                _diceManager.StartDiceRoll();
                _firstTime = false;
            }

            StartCoroutine(SpawnWave());
            // One-shot subscription: DiceRollFinish spawns the current wave once more, then
            // removes itself.
            _diceManager.DiceRollEnd += DiceRollFinish;
        }

        private void DiceRollFinish(object sender, EventArgs e)
        {
            StartCoroutine(SpawnWave());
            _diceManager.DiceRollEnd -= DiceRollFinish;
        }

        IEnumerator SpawnWave()
        {
            OnWaveStarted();
            // currentWave must be below waves.Count; Update checks this before it starts another
            // countdown.
            Wave wave = waves[currentWave];
            
            for (int i = 0; i < wave.EnemyCount; i++)
            {
                // The number of spawns comes from EnemyCount, not from Enemies.Length. Each spawn
                // picks a prefab at random, so the same prefab can repeat.
                var randomEnemy = wave.Enemies[UnityEngine.Random.Range(0, wave.Enemies.Length)];
                SpawnPoint randomPosition = FindSpawnPoint();
                Instantiate(randomEnemy, randomPosition.transform.position, Quaternion.identity);
                yield return new WaitForSeconds(wave.TimeBetweenSpawn);
            }

            _canSpawnNewWave = true;
        }
        
        private SpawnPoint FindSpawnPoint()
        {
            SpawnPoint spawnPoint = _spawnPoints[UnityEngine.Random.Range(0, _spawnPoints.Count)];
            // Needs at least one spawn point that is minDistanceToPlayerToSpawn or farther from
            // the player, because the redraw repeats until such a point is picked.
            while (Vector2.Distance(spawnPoint.transform.position, _playerAttack.transform.position) < minDistanceToPlayerToSpawn)
            {
                spawnPoint = _spawnPoints[UnityEngine.Random.Range(0, _spawnPoints.Count)];
            }

            return spawnPoint;
        }

        /// <summary>
        /// currentWave is advanced before the bounds check. Reaching waves.Count ends the game, once.
        /// </summary>
        private void Update()
        {
            // Searches the scene for BaseEnemy objects every frame. The flag stops the check from
            // firing before or during spawning.
            if (FindObjectsOfType<BaseEnemy>().Length == 0 && _canSpawnNewWave)
            {
                currentWave++;
                if (currentWave < waves.Count)
                {
                    StartCoroutine(StartNewWaveWithCounter(3));
                    _canSpawnNewWave = false;
                }
                else
                {
                    OnGameFinish();
                    _canSpawnNewWave = false;
                }
            }
        }
        
        protected virtual void OnWaveStarted()
        {
            WaveStarted?.Invoke(this, EventArgs.Empty);
        }
        
        protected virtual void OnWaveStartingIn(int e)
        {
            WaveStartingIn?.Invoke(this, e);
        }
        
        protected virtual void OnGameFinish()
        {
            // A timeScale of 0 halts scaled time, including WaitForSeconds in running coroutines,
            // before any listener runs.
            Time.timeScale = 0;
            GameFinish?.Invoke(this, EventArgs.Empty);
        }
        
        protected virtual void OnClockTimeTickEvent()
        {
            ClockTimeTickEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
