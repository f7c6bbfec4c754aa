// Stand-in for the Easy Transitions asset (third-party, not rebuilt here): it loads the scene once the start
// delay has passed, with no transition drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EasyTransition
{
    public class TransitionManager : MonoBehaviour
    {
        private static TransitionManager _instance;

        public static TransitionManager Instance()
        {
            if (_instance == null)
            {
                var holder = new GameObject("TransitionManager");
                DontDestroyOnLoad(holder);
                _instance = holder.AddComponent<TransitionManager>();
            }
            return _instance;
        }

        public void Transition(string sceneName, TransitionSettings transition, float startDelay)
        {
            StartCoroutine(LoadAfter(sceneName, startDelay));
        }

        private IEnumerator LoadAfter(string sceneName, float startDelay)
        {
            yield return new WaitForSeconds(startDelay);
            SceneManager.LoadScene(sceneName);
        }
    }
}
