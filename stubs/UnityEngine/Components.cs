// Stand-in for the Unity engine, not the engine: physics, rendering, audio and UI components. There is
// no renderer or sound device: sprites and clips are blank placeholders known by their name, and
// AudioSource.Play writes the clip's name to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>
    /// A box of size centred on the object. Every collider is a trigger.
    /// </summary>
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);

        public bool OverlapPoint(Vector2 point)
        {
            Vector2 centre = transform.position;
            return Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2;
        }

        internal bool Overlaps(Collider2D other)
        {
            Vector2 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, pitch = 1f;

        public void Play() => Console.WriteLine("[sound] " + clip?.name);
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public bool interactable = true;
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public Color color;
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty placeholder: no script calls into this namespace.
    /// </summary>
    public class EventSystem
    {
    }
}
