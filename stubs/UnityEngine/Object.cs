// Stand-in for the Unity engine's objects and components: only the members the game calls.
using System;
using System.Linq;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject with copies of its components into the scene.
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            // Only this object's own components are copied; Unity also copies the child objects
            // and points references inside the copy at the copies, while here each cloned field
            // keeps its source value.
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { layer = source.layer };
            copy.SetActive(false);
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is Behaviour b) b.awoken = b.started = false;
                copy.components.Add(k);
            }
            copy.transform = copy.GetComponent<Transform>();
            copy.transform.parent = parent;
            copy.SetActive(source.activeSelf);
            return copy as T;
        }

        public static T FindFirstObjectByType<T>() where T : Object
        {
            return Host.ActiveComponents.OfType<T>().FirstOrDefault();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.scene.Add(this);
        }

        /// <summary>
        /// Only the object's own flag counts here; in Unity a child of an inactive object is
        /// inactive in the hierarchy and is not woken.
        /// </summary>
        bool Live => activeSelf && Host.scene.Contains(this);

        // On becoming active: Awake once, then OnEnable.
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            // Deactivating calls nothing here, whereas Unity sends OnDisable.
            if (Live) components.OfType<Behaviour>().ToList().ForEach(Host.Wake);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (Live && c is Behaviour b) Host.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent;

        // A child follows its parent by its localPosition.
        public Vector3 position
        {
            // Only the parent's position is added; Unity also applies the parent's rotation and
            // scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent = p;
            position = world;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public void MovePosition(Vector3 position) => transform.position = position;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Clear() { }
    }

    public class Animator : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize;
    }

    // The speaker's stand-in: a played clip is written to the console.
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("Sound: " + clip.name);
    }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }
}
