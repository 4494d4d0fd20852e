// Stand-in for the Unity engine (UnityEngine): game objects and their components, only the members
// the game calls, under Unity's names. Nothing is drawn or played; the state is kept for the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        // Stand-in extra: set by Destroy.
        public bool destroyed;

        /// <summary>
        /// This only sets destroyed, and the object still compares unequal to null. In Unity a
        /// destroyed object compares equal to null, and a destroyed GameObject takes its components
        /// with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                obj.destroyed = true;
        }
    }

    public class GameObject : Object
    {
        public readonly List<Component> components = new List<Component>();
        public bool activeSelf = true;

        /// <summary>
        /// This starts with no components, unlike Unity, where every GameObject gets a Transform.
        /// </summary>
        public GameObject(string name = "GameObject") { this.name = name; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
                if (c is T)
                    return (T)c;
            return null;
        }

        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component { }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material
    {
        public Vector2 mainTextureScale = new Vector2(1, 1), mainTextureOffset;
        public void SetTextureScale(string name, Vector2 value) { mainTextureScale = value; }
        public void SetTextureOffset(string name, Vector2 value) { mainTextureOffset = value; }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void UnPause() { isPlaying = true; }
    }

    public class AudioClip : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
