// Stand-in for the Unity engine (not Unity's code): animation, audio and plain rendering. Nothing
// is drawn or heard; each part keeps the state the scripts read back.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object { }

    /// <summary>A clip named by Play stays the one playing until Stop or the next Play; a panel
    /// shows while its "Open" clip is the one played last.</summary>
    public class Animation : Behaviour
    {
        public List<string> clips = new List<string>();
        string current = "";
        bool playing;

        public bool isPlaying { get { return playing; } }

        public void AddClip(AnimationClip clip, string newName) { clips.Add(newName); }

        /// <summary>
        /// GetClip returns a new AnimationClip each call that carries only the name, because
        /// AddClip kept just the name; Unity returns the clip that was added.
        /// </summary>
        public AnimationClip GetClip(string name) { return clips.Contains(name) ? new AnimationClip { name = name } : null; }

        public bool Play() { return Play(clips.FirstOrDefault() ?? ""); }

        /// <summary>
        /// Any name is accepted and true is always returned; Unity's Play returns false when no
        /// clip of that name can be played.
        /// </summary>
        public bool Play(string animation)
        {
            current = animation;
            playing = true;
            return true;
        }

        public void Stop() { playing = false; }

        public bool IsPlaying(string name) { return playing && current == name; }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>The state's normalized time grows by 1 a second; a "Forward" value moves the object
    /// along its forward at Forward x 2 m/s (root motion).</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        float stateTime;

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetBool(string name, bool value) { parameters[name] = value; }

        public void Play(string stateName, int layer)
        {
            state = stateName;
            stateTime = 0f;
        }

        public void ForceStateNormalizedTime(float normalizedTime) { stateTime = normalizedTime; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = stateTime }; }

        internal static void StepAll()
        {
            foreach (var animator in Engine.objects.ToArray().Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<Animator>()))
            {
                if (!animator.enabled) continue;
                animator.stateTime += Time.deltaTime;
                float forward = animator.GetFloat("Forward");
                if (forward != 0f) animator.transform.position += animator.transform.forward * (forward * 2f * Time.deltaTime);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
    }

    /// <summary>A clip plays for its length (1 s unless set); loop keeps it playing.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying { get { return playing && (loop || Time.unscaledTime - startedAt < (clip != null ? clip.length : 1f)); } }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause { get; set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    /// <summary>Blank pixels: a PNG of its size out, a PNG's size in.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// The format and mipChain arguments are ignored, so EncodeToPNG always writes RGB rows
        /// whatever format was asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Empty body: unlike Unity, nothing is copied from the screen, so an encoded capture is
        /// always blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", BigEndian(width).Concat(BigEndian(height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Only the width and height are read from the header; Unity decodes the pixels too.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        static byte[] BigEndian(int value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

        static void Chunk(Stream png, string type, byte[] data)
        {
            var typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            png.Write(BigEndian(data.Length), 0, 4);
            png.Write(typed, 0, typed.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in typed)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            png.Write(BigEndian((int)~crc), 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[name] = value; }

        public Color GetColor(string name) { return colors.TryGetValue(name, out var c) ? c : Color.white; }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }
}
