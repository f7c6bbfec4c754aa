/*
 * Rolls a six-sided die as a timed animation. StartDiceRoll runs rollAmount steps, rollDelay
 * seconds apart; each step draws a new face, swaps the face sprite, alternates the rolling sprite
 * and raises DiceRollEvent. When the steps are done it hides the rolling image and raises
 * DiceRollEnd. currentNum keeps the last face for other scripts such as SpecialAttack, and a
 * BackgroundDiceManager found in the scene is told to roll alongside.
 */
using System;
using System.Collections;
using Graphics.SpriteSheets;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class DiceManager : MonoBehaviour
    {
        public event EventHandler DiceRollEvent;
        public event EventHandler DiceRollEnd;
        /// <summary>
        /// Holds the last face rolled, from 1 to 6. It is 0 until the first roll.
        /// </summary>
        [HideInInspector] public int currentNum;
        
        [SerializeField] private float rollDelay = 0.5f;
        [SerializeField] private int rollAmount = 10;
        
        [SerializeField] private Sprite[] diceSprites;
        [SerializeField] private Sprite[] rollSprites;
        [SerializeField] private Image diceUISprite;
        [SerializeField] private Image rollingImage;

        /// <summary>
        /// Flips on every draw, so rollingImage alternates between rollSprites[0] and
        /// rollSprites[1].
        /// </summary>
        private bool rollCheck = true;

        private BackgroundDiceManager _backgroundDiceManager;
        private GameManager gameManager;
        
        private float _currentRollAmount;
        private bool _diceRollRunning;
        private Coroutine _rollDiceCoroutine;
        private Sprite _lastUISprite;

        private void Start()
        {
            gameManager = FindObjectOfType<GameManager>();
            _backgroundDiceManager = FindObjectOfType<BackgroundDiceManager>();
        }

        public void StartDiceRoll()
        {
            if (_backgroundDiceManager != null)
            {
                _backgroundDiceManager.StartRoll();
            }
            else
            {
                Debug.LogError("BG Dice Manager is null");
            }

            // The background roll has already started above this guard, so it starts even when a
            // roll is in progress and this call is otherwise ignored.
            if(_diceRollRunning) return;
            _diceRollRunning = true;
            _currentRollAmount = rollAmount;
            // Cleared so that the first step accepts any face.
            _lastUISprite = null;
            _rollDiceCoroutine = StartCoroutine(RollDiceC());
        }

        IEnumerator RollDiceC()
        {
            for (int i = 0; i < rollAmount; i++)
            {
                RollDice();
                DiceRollEvent?.Invoke(this, EventArgs.Empty);
                yield return new WaitForSeconds(rollDelay);
            }
            // Hidden only after all steps finish; GenerateRandom shows it again on each draw.
            rollingImage.gameObject.SetActive(false);
            
            _diceRollRunning = false;
            OnDiceRollEnd();
        }
        

        private void RollDice()
        {
            if (diceSprites.Length==0)
            {
                throw new Exception("Sprites list is empty!");
            }
            
            int rand = GenerateRandom();
            // Redraws until the face sprite differs from the one shown on the previous step, so
            // two steps in a row never show the same face. Each redraw also flips the rolling
            // sprite.
            while (_lastUISprite == diceUISprite.sprite)
            {
                rand = GenerateRandom();
            }
            
            _lastUISprite = diceUISprite.sprite;
            currentNum = rand;
        }

        private int GenerateRandom()
        {
            rollingImage.gameObject.SetActive(true);
            // A face from 1 to 6; the int Range leaves out its upper bound.
            var rand = UnityEngine.Random.Range(1, 7);
            currentNum = rand;
            // diceSprites needs six entries, indexed by face minus one, so face 1 uses
            // diceSprites[0].
            diceUISprite.sprite = diceSprites[currentNum-1];
            
            if (rollCheck)
            {
                rollingImage.sprite = rollSprites[0];
                rollCheck = false;
            }
            else
            {
                rollingImage.sprite = rollSprites[1];
                rollCheck = true;
            }

            return rand;
        }
        
        protected virtual void OnDiceRollEnd()
        {
            DiceRollEnd?.Invoke(this, EventArgs.Empty);
        }
    }
}
