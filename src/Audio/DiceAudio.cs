/*
 * Plays a random clip from diceRollClips each time the DiceManager on the same GameObject raises
 * DiceRollEvent. That event fires once per step of a roll, so a single roll gives a run of sounds.
 */
using System;
using Game;
using UnityEngine;

namespace Audio
{
    public class DiceAudio : MonoBehaviour
    {
        private DiceManager _diceManager;
        
        [SerializeField] private AudioClip[] diceRollClips;
        [SerializeField] private AudioSource diceRollSource;

        private void Awake()
        {
            _diceManager = GetComponent<DiceManager>();
        }

        private void Start()
        {
            _diceManager.DiceRollEvent += PlayDiceRollEventSound;
        }

        private void PlayDiceRollEventSound(object sender, EventArgs e)
        {
            // The int overload of Random.Range leaves out its upper bound, so any index from 0 to
            // Length-1 can come up.
            diceRollSource.clip = diceRollClips[UnityEngine.Random.Range(0, diceRollClips.Length)];
            diceRollSource.Play();
        }
    }
}
