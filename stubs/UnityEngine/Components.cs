// Stand-in of the Unity engine: the camera, and media and renderers kept as plain records.
using System;

namespace UnityEngine
{
    /// <summary>An orthographic camera looking straight down -Y: screen x is world x, screen up is world +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                // Tags play no part here: the first live, enabled camera added wins, whereas
                // Unity's Camera.main wants the MainCamera tag.
                foreach (Camera c in Engine.cameras)
                    if (!c.destroyed && c.enabled && c.gameObject.activeInHierarchy)
                        return c;
                return null;
            }
        }

        public float aspect => Screen.width / (float)Screen.height;

        float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(Screen.width / 2f + (w.x - c.x) / u, Screen.height / 2f + (w.z - c.z) / u, c.y - w.y);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (s.x - Screen.width / 2f) * u, c.y - s.z, c.z + (s.y - Screen.height / 2f) * u);
        }

        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);

        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), new Vector3(0, -1, 0));
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop, playOnAwake = true;
        float startedAt = -1f;

        public bool isPlaying => startedAt >= 0 && (loop || clip == null || Time.time - startedAt < clip.length);
        public float time => isPlaying ? (Time.time - startedAt) % (clip == null ? 1f : clip.length) : 0f;

        public void Play() => startedAt = Time.time;
        public void PlayDelayed(float delay) => startedAt = Time.time + delay;
        public void Stop() => startedAt = -1f;
    }

    public class Animator : Behaviour
    {
        public string lastTrigger;
        readonly System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();

        /// <summary>
        /// Values and triggers are only recorded; no state machine runs, so nothing animates.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>Stand-in: the sprite's size in world units, in its own plane (x, y).</summary>
        public Vector3 spriteSize = new Vector3(1f, 1.5f, 0f);

        public Bounds bounds => Bounds.Around(transform.position, transform.rotation, Vector3.Scale(spriteSize, transform.lossyScale));
    }

    public class TrailRenderer : Renderer { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        public Bounds bounds => Bounds.Around(transform.position, transform.rotation, Vector3.Scale(size, transform.lossyScale));
    }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }

        public MainModule main => new MainModule(this);

        /// <summary>
        /// This only sets a flag, which stays on until Stop whatever duration and loop say. In
        /// Unity, a non-looping system stops by itself.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float duration => system.duration;
            public bool loop { get => system.loop; set => system.loop = value; }
        }
    }
}
