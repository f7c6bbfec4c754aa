// Stand-in for the Unity engine (not Unity itself): sound, sprites, animation, UI, physics, camera and scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Play writes one line in place of the sound.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] {name}: {clip?.name}");
        }

        public void Stop() => isPlaying = false;
    }

    public class AudioLowPassFilter : Behaviour
    {
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// Keeps the parameters it is given; the host plays the clips' parts.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> _parameters = new();

        /// <summary>
        /// A trigger stays true here until it is set again, unlike Unity, which clears a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => _parameters[name] = true;

        public void SetBool(string name, bool value) => _parameters[name] = value;

        public bool GetBool(string name) => _parameters.GetValueOrDefault(name);
    }

    public class Material : Object
    {
        private readonly Dictionary<string, int> _ints;

        internal Material() => _ints = new Dictionary<string, int>();

        public Material(Material source) => _ints = new Dictionary<string, int>(source._ints);

        public void SetInt(string name, int value) => _ints[name] = value;

        public int GetInt(string name) => _ints.GetValueOrDefault(name);
    }

    /// <summary>
    /// Taken as a circle of Radius around its object.
    /// </summary>
    public class Collider2D : Behaviour
    {
        internal const float Radius = 0.4f;

        public bool isTrigger;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask) =>
            Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.enabled && (layerMask.value & 1 << c.gameObject.layer) != 0
                && Vector2.Distance(point, c.transform.position) < radius + Collider2D.Radius);
    }

    /// <summary>
    /// Orthographic, centred on its object.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1600, pixelHeight = 900;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Material material = new();

        /// <summary>
        /// Returns material unchanged in this stub, unlike Unity, which first passes it through the
        /// material modifiers on the object.
        /// </summary>
        public virtual Material materialForRendering => material;
    }
}

namespace UnityEngine.Rendering
{
    public enum CompareFunction
    {
        Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single, Additive
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// The scene is loaded at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        internal static void Loaded(string sceneName) => sceneLoaded?.Invoke(new Scene { name = sceneName }, LoadSceneMode.Single);

        internal static void Forget() => sceneLoaded = null;
    }
}
