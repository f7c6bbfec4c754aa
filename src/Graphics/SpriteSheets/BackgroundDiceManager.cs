using UnityEngine;

namespace Graphics.SpriteSheets
{
    public class BackgroundDiceManager : MonoBehaviour
    {
        [SerializeField] private SpriteRenderer[] dice;
        [SerializeField] private Sprite[] faces;

        /// <summary>
        /// Each background die shows a random face.
        /// </summary>
        public void StartRoll()
        {
            foreach (var die in dice)
            {
                die.sprite = faces[Random.Range(0, faces.Length)];
            }
        }
    }
}
