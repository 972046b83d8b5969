// Stand-in for Unity's media types (AudioClip, AudioSource, ParticleSystem, Renderer, SpriteRenderer, TrailRenderer,
// Material, Shader, Sprite, Texture, Texture2D), written for this project. Plain stand-in, not Unity's code: assets
// carry names (a clip its length, a sprite its rect) but no pixels or samples; an AudioSource plays for its clip's
// length in unscaled time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Seconds: samples / frequency.</summary>
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
        }
    }

    /// <summary>
    /// Plays its clip in unscaled engine time (audio ignores Time.timeScale): isPlaying stays true for the clip's
    /// length after Play, or for ever with loop. Pause keeps the position; Play or UnPause goes on from it.
    /// Disabling the source (or its GameObject) stops it.
    /// </summary>
    public class AudioSource : Behaviour
    {
        AudioClip clipAsset;
        /// <summary>Giving the source another clip stops what it was playing (or had paused).</summary>
        public AudioClip clip { get => clipAsset; set { if (!ReferenceEquals(value, clipAsset)) Stop(); clipAsset = value; } }
        public bool loop;
        float vol = 1f;
        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }

        // Playback state is not copied by Instantiate, as in Unity.
        [System.NonSerialized] bool playing, paused;
        [System.NonSerialized] float startedAt;      // Time.unscaledTime that corresponds to position 0 of the clip
        [System.NonSerialized] float pausedAt;       // position in the clip when paused

        float Length => clip != null ? clip.length : 0f;

        public bool isPlaying
        {
            get
            {
                if (!playing || paused) return false;
                if (loop && Length > 0f) return true;
                if (Time.unscaledTime - startedAt >= Length) playing = false;
                return playing;
            }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            get
            {
                if (paused) return pausedAt;
                if (!isPlaying) return 0f;
                float t = Time.unscaledTime - startedAt;
                return loop && Length > 0f ? t % Length : t;
            }
        }

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            if (paused) { UnPause(); return; }
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; paused = false; }

        public void Pause()
        {
            if (!isPlaying) return;
            pausedAt = time;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt = Time.unscaledTime - pausedAt;
        }

        void OnDisable() { Stop(); }
    }

    /// <summary>An effect; nothing is drawn and nothing reads its main module's settings back, so none is kept.</summary>
    public class ParticleSystem : Component
    {
        public MainModule main => new MainModule();

        /// <summary>A handle for the settings, as Unity's module structs are.</summary>
        public struct MainModule
        {
            public bool useUnscaledTime { set { } }
            public float startSizeMultiplier { set { } }
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
        public Texture mainTexture;

        public Material(Shader shader) { name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            name = source.name;
            mainTextureOffset = source.mainTextureOffset;
            mainTexture = source.mainTexture;
        }
    }

    /// <summary>
    /// Reading <see cref="material"/> gives this renderer its own copy of the shared material (named "... (Instance)")
    /// the first time, so changes to it do not reach other renderers.
    /// </summary>
    public class Renderer : Component
    {
        Material shared;
        [System.NonSerialized] bool owned;   // a clone shares the material until it reads .material itself

        public Material material
        {
            get
            {
                if (shared != null && !owned)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                    owned = true;
                }
                return shared;
            }
            set { shared = value; owned = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    /// <summary>Nothing is drawn and no trail points are kept, so Clear has nothing to erase.</summary>
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    /// <summary>No pixels and no size are kept (nothing reads them).</summary>
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>The pivot is not kept (nothing reads it).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
            };
        }
    }
}
