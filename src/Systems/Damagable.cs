using System;
using UnityEngine;

namespace Systems
{
    public class Damagable : MonoBehaviour
    {
        public event EventHandler OnDeath;

        [SerializeField] private int health = 1;

        private bool _dead;

        /// <summary>
        /// At 0 health or below the object dies.
        /// </summary>
        public void Damage(int amount)
        {
            health -= amount;
            if (health <= 0)
            {
                Kill();
            }
        }

        /// <summary>
        /// OnDeath is raised once; later calls do nothing.
        /// </summary>
        public void Kill()
        {
            if (_dead) return;
            _dead = true;
            OnDeath?.Invoke(this, EventArgs.Empty);
        }
    }
}
