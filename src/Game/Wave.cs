using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class Wave
    {
        public int EnemyCount;
        /// <summary>
        /// The prefabs each spawn picks from.
        /// </summary>
        public GameObject[] Enemies;
        public float TimeBetweenSpawn;
    }
}
