/*
 * Marks a spawn location, drawn in the editor as a green wire sphere.
 */
using UnityEngine;

namespace Game
{
    public class SpawnPoint : MonoBehaviour
    {
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            Gizmos.DrawWireSphere(transform.position, 0.5f);
        }
    }
}
