/*
 * Moves its audio source to a given 2D point and plays one clip picked at random from clips.
 */
using UnityEngine;

namespace Audio
{
    public class PlaySound : MonoBehaviour
    {
        [SerializeField] private AudioSource audioSource;
        [SerializeField] private AudioClip[] clips;

        public void PlayRandomClip(Vector2 position)
        {
            audioSource.transform.position = position;
            audioSource.clip = clips[Random.Range(0, clips.Length)];
            audioSource.Play();
        }
    }
}
