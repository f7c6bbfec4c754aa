/*
 * A trigger that deals 2000 damage to any collider tagged Player or Enemy that enters it, logging
 * each entering object's name. Tagged colliders must carry a Damagable.
 */
using Systems;
using UnityEngine;

namespace Interactables
{
    public class DamageEyes : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            print(collision.gameObject.name);
            if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Enemy"))
            {
                collision.GetComponent<Damagable>().Damage(2000);
            }
        }
    }
}
