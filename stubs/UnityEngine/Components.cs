// Stand-in for Unity's assets and built-in components (TextAsset, AudioClip, Texture2D, Material,
// Renderer, ParticleSystem, AudioSource, Camera, BoxCollider): they keep their state; nothing is
// drawn or heard.
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; private set; }
        public TextAsset(byte[] bytes) { this.bytes = bytes; }
        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text)) { }
        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }
    }

    public class AudioClip : Object
    {
        internal float length;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { ARGB32, RGBA32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

        // Reads the size from PNG bytes, as Unity resizes the texture to the image.
        public bool LoadImage(byte[] data)
        {
            byte[] png = { 0x89, 0x50, 0x4E, 0x47 };
            // Only PNG data is accepted, and only the size in its header is read, so JPG bytes
            // return false here and no pixels are decoded; Unity's LoadImage also loads JPG.
            if (data == null || data.Length < 24 || !data.Take(4).SequenceEqual(png)) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Material : Object
    {
        public int renderQueue = 3000;
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };
        public bool enabled = true;
    }

    public class ParticleSystem : MonoBehaviour
    {
        public bool isPlaying { get; private set; }
        public bool isStopped { get { return !isPlaying; } }
        public float startDelay;
        public float duration = 1f;
        private float playedFor;

        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; playedFor = 0; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; }

        void Update()
        {
            if (!isPlaying) return;
            playedFor += Time.deltaTime;
            if (playedFor >= startDelay + duration) isPlaying = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public bool loop;
        public float volume = 1f;
        public AudioClip clip;
        private bool playing;
        private float endsAt;
        // A clip that doesn't loop stops playing at its end, in game time.
        public bool isPlaying { get { return playing && (loop || Time.time < endsAt); } }

        public void Play() { playing = clip != null; if (playing) endsAt = Time.time + clip.length; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Plays nothing in this stub and leaves isPlaying unchanged, unlike Unity, where the clip
        /// is heard.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale) { }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Returns the first active Camera whatever its tag, unlike Unity, which looks for an
            // enabled camera tagged MainCamera.
            get { return Object.FindObjectOfType<Camera>(); }
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }
}
