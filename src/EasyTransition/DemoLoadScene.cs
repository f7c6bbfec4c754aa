/*
 * Starts a transition to the named scene through the TransitionManager instance, using the
 * assigned settings and startDelay.
 */
using UnityEngine;

namespace EasyTransition
{
    public class DemoLoadScene : MonoBehaviour
    {
        public TransitionSettings transition;
        public float startDelay;

        public void LoadScene(string _sceneName)
        {
            TransitionManager.Instance().Transition(_sceneName, transition, startDelay);
        }
    }
}
