// Stand-in for the Unity engine: objects, components and the attributes that the game's scripts use.
// Written from the game's calls; it is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Instantiate(original, (Transform)null);
            copy.transform.position = position;
            return copy;
        }

        /// <summary>
        /// The copy keeps the original's name unchanged and gets none of its child objects, unlike
        /// Unity, which appends "(Clone)" to the name and clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Skip(1))
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Engine.toDestroy.Add(obj);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.scene.Where(obj => obj.activeSelf && obj.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Adds only the parent's position and ignores its rotation and scale, which Unity
            // applies.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }
    }

    public class MonoBehaviour : Component
    {
        // The engine's console is standard error, apart from the host's screen lines.
        public static void print(object message)
        {
            Console.Error.WriteLine(message);
        }
    }
}
