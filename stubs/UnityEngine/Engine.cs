// Stand-in for the Unity engine: the scene, the frame loop, input, preferences, and cameras,
// animators and sprites that draw nothing. The host builds each scene's objects and calls
// Engine.Frame. Written from the game's calls; it is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        // The host's builder of a scene's objects, by build index.
        public static Action<int> buildScene;
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void LoadScene(int buildIndex)
        {
            scene.ForEach(obj => obj.destroyed = true);
            scene.Clear();
            started.Clear();
            Physics2D.contacts.Clear();
            SceneManager.activeScene = buildIndex;
            buildScene(buildIndex);
        }

        // Objects made during a frame take part from the next one. A frame runs the physics steps
        // that the host asks for: none when it is shorter than a step.
        public static void Frame(int physicsSteps = 1)
        {
            List<MonoBehaviour> behaviours = scene.Where(obj => obj.activeSelf)
                .SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(started.Add).ToList())
            {
                Call(behaviour, "Start");
            }
            for (int i = 0; i < physicsSteps; i++)
            {
                behaviours.ForEach(behaviour => Call(behaviour, "FixedUpdate"));
                Physics2D.Step();
            }
            if (Input.GetMouseButtonDown(0))
            {
                Collider2D clicked = Physics2D.OverlapCircleAll(Input.mousePosition, 0).FirstOrDefault();
                if (clicked != null)
                {
                    Send(clicked.gameObject, "OnMouseDown");
                }
            }
            behaviours.ForEach(behaviour => Call(behaviour, "Update"));

            foreach (Object obj in toDestroy)
            {
                obj.destroyed = true;
                if (obj is GameObject gameObject)
                {
                    scene.Remove(gameObject);
                }
            }
            toDestroy.Clear();
            Input.Clear();
            if (SceneManager.sceneToLoad is int buildIndex)
            {
                SceneManager.sceneToLoad = null;
                LoadScene(buildIndex);
            }
        }

        internal static void Send(GameObject obj, string message, object argument = null)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
            {
                Call(behaviour, message, argument);
            }
        }

        static void Call(MonoBehaviour behaviour, string message, object argument = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || !behaviour.gameObject.activeSelf)
            {
                return;
            }
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                MonoBehaviour.print(e.InnerException);
            }
        }
    }

    public enum KeyCode
    {
        Space,
        T,
    }

    // What the host sets lasts one frame.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();
        // In world units.
        public static Vector3 mousePosition;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButtonDown(int button) => buttons.Contains(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key) => keys.Add(key);
        public static void PressMouseButton(int button) => buttons.Add(button);

        internal static void Clear()
        {
            axes.Clear();
            keys.Clear();
            buttons.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out string value) ? value : "";
    }

    public class Camera : Component
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>
        /// Returns its argument unchanged, unlike Unity, which maps a screen position in pixels to
        /// world coordinates.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Ignores the trigger, unlike Unity, where it sets the named trigger parameter of the
        /// animator.
        /// </summary>
        public void SetTrigger(string name)
        {
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal static int activeScene;
        internal static int? sceneToLoad;

        public static void LoadScene(int sceneBuildIndex) => sceneToLoad = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = activeScene };
    }
}
