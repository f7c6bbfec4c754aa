/*
 * Links the player's special attack to the die. On each DiceRollEvent it hides every attack point,
 * shows only the group matching the rolled face, and sets the Active flag on every point's
 * animator. On each PlayerAttack AttackEvent it sets Active and fires the Attack trigger on every
 * point in every group. specialPlayerAttackPoints is indexed by currentNum - 1, so faces 1 to 6
 * need six groups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game;
using UnityEngine;

namespace Player
{
    public class SpecialAttack : MonoBehaviour
    {
        private PlayerAttack _playerAttack;
        private DiceManager _diceManager;
        
        [SerializeField] private List<SpecialPlayerAttackPoints> specialPlayerAttackPoints;
        
        /// <summary>
        /// Serializable so each group's point list can be edited in the inspector. IEnumerable lets
        /// UpdateAttackDisplay loop over a group directly, though the items come back as object and
        /// must be cast to GameObject.
        /// </summary>
        [Serializable]
        public struct SpecialPlayerAttackPoints : IEnumerable
        {
            public List<GameObject> specialAttackPoints;

            public IEnumerator GetEnumerator()
            {
                return specialAttackPoints.GetEnumerator();
            }
        }
        
        private void Start()
        {
            _playerAttack = FindObjectOfType<PlayerAttack>();
            _diceManager = FindObjectOfType<DiceManager>();

            _playerAttack.AttackEvent += OnSpecialAttack;
            _diceManager.DiceRollEvent += DiceRollEvent;
        }

        private void DiceRollEvent(object sender, EventArgs e)
        {
            UpdateAttackDisplay();
        }

        private void OnSpecialAttack(object sender, EventArgs e)
        {
            Attack();
        }

        private void EnableEyeStartAnim(bool attack)
        {
            foreach (var spa in specialPlayerAttackPoints)
            {
                foreach (var at in spa.specialAttackPoints)
                {
                    if (attack)
                    {
                        at.GetComponent<Animator>().SetTrigger("Attack");
                    }
                    else
                    {
                        at.GetComponent<Animator>().SetBool("Active", true);
                    }
                }
            }
        }
        private void UpdateAttackDisplay()
        {
            foreach (var spa in specialPlayerAttackPoints)
            {
                foreach (var at in spa)
                {
                    ((GameObject)at).SetActive(false);
                }
            }
            
            // Runs on every step of a roll, so the shown group follows the face while the die
            // animates. A currentNum of 0 or above the group count would be out of range.
            foreach (var at in specialPlayerAttackPoints[_diceManager.currentNum-1])
            {
                ((GameObject)at).SetActive(true);
                // Called once per point in the shown group, and each call walks every group. With
                // three shown points, every point's Active flag is set three times.
                EnableEyeStartAnim(false);
            }
        }
        
        private void Attack()
        {
            // Active is set before the Attack trigger fires, on the points of every group, not
            // only the group currently shown.
            EnableEyeStartAnim(false);
            EnableEyeStartAnim(true);
        }
    }
}
