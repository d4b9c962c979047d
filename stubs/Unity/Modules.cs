// Stand-in for Unity's modules the scripts touch: ScriptableObject, Sprite, audio
// (AudioClip has a length; AudioSource plays for that long, nothing is heard), Animator and Animation
// (clips with lengths; no pose is computed; an Animation plays its clip when enabled and calls the
// clip's events, each at its time, on the object's scripts), renderers (nothing is drawn), Camera (Camera.main is the
// active camera tagged "MainCamera"), Canvas, Rigidbody2D (AddForce changes its velocity at
// once; Physics2D moves it), Screen and Input (the host sets the pointer).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
    }

    public class Texture : Object
    {
        public int width = 1, height = 1;
    }

    public class Texture2D : Texture { }

    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public Texture2D texture;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;

        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool playing;
        private bool paused;
        private float startedAt;

        /// <summary>Plays the clip for its length (or until stopped, when looping).</summary>
        public void Play()
        {
            playing = clip != null;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
        }

        public bool isPlaying
        {
            get { return playing && !paused && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
        }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>A call set on a clip: at time, functionName(stringParameter) on the animated object's scripts.</summary>
    public class AnimationEvent
    {
        public string functionName;
        public string stringParameter;
        public float time;
    }

    /// <summary>Legacy animation: clips by name, playing for their length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;
        private AnimationClip current;
        private float startedAt;

        private AnimationClip Find(string n)
        {
            return clips.FirstOrDefault(c => c != null && c.name == n) ?? (clip != null && clip.name == n ? clip : null);
        }

        private void OnEnable()
        {
            if (playAutomatically) Play();
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationClip c = Find(animation);
            if (c == null) return false;
            current = c;
            float at = startedAt = Time.time;
            foreach (AnimationEvent e in c.events)
                EngineLoop.Schedule(at + e.time, () =>
                {
                    if (current != c || startedAt != at || !isActiveAndEnabled) return;
                    foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) EngineLoop.Send(mb, e.functionName, e.stringParameter);
                }, this);
            return true;
        }

        public void Stop() { current = null; }

        public bool isPlaying { get { return current != null && Time.time - startedAt < current.length; } }
    }

    public class Animator : Behaviour
    {
    }

    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public int sortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Canvas : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Screen pixels to world units for an orthographic camera at this camera's position.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y + (p.y - Screen.height / 2f) * unitsPerPixel, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            Vector3 c = transform.position;
            return new Vector3(Screen.width / 2f + (p.x - c.x) * pixelsPerUnit, Screen.height / 2f + (p.y - c.y) * pixelsPerUnit, p.z);
        }
    }

    public enum RigidbodyType2D { Dynamic }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
        public bool simulated = true;
        public RigidbodyType2D bodyType;
        public float mass = 1f;

        public void AddForce(Vector2 force) { velocity += force / mass; }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    /// <summary>Pointer state; the host's `drag` sets it frame by frame as a finger would.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        private static bool down, wasDown;

        public static void SetPointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            wasDown = down;
            down = pressed;
        }
    }
}
