using System;
using Game;
using UnityEngine;

namespace Player
{
    public class PlayerAttack : MonoBehaviour
    {
        public event EventHandler AttackEvent;

        private DiceManager _diceManager;

        private void Start()
        {
            _diceManager = FindObjectOfType<DiceManager>();
        }

        /// <summary>
        /// Every attack also rolls the dice again; DiceManager ignores the call while a roll runs.
        /// </summary>
        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Space)) return;

            AttackEvent?.Invoke(this, EventArgs.Empty);
            _diceManager.StartDiceRoll();
        }
    }
}
