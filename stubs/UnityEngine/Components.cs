// Stand-in for the Unity engine: built-in components and assets that only hold state (no rendering, audio or physics).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    // ---- assets
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // A valid blank (transparent) PNG of the texture's size (1x1 when it has none).
        public byte[] EncodeToPNG()
        {
            int w = Math.Max(1, width), h = Math.Max(1, height);
            var raw = new byte[(w * 4 + 1) * h];
            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
                idat = ms.ToArray();
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, w); BigEndian(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6; // 8-bit RGBA
            Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", idat); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8); s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8; i++) crc = Crc(crc, head[i]);
            foreach (var d in data) crc = Crc(crc, d);
            var c = new byte[4]; BigEndian(c, 0, (int)~crc); s.Write(c, 0, 4);
        }
        static uint Crc(uint crc, byte b)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            return crc;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text, string name) { content = text; this.name = name; }
        public string text { get { return content; } }
    }

    public class AudioClip : Object { }

    // ---- renderers
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        /// <summary>
        /// The getter copies only the array and hands back the same Material objects, unlike Unity,
        /// where renderer.materials gives the renderer its own instantiated copies of its
        /// materials.
        /// </summary>
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }
    }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class GUIText : Behaviour { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// aspect is a fixed field here, unlike Unity, which derives it from the screen or render
        /// target size.
        /// </summary>
        public float aspect = 16f / 10f;
    }

    // ---- audio
    public enum AudioRolloffMode { Logarithmic, Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f, time;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        bool playing;
        /// <summary>Stand-in record: the last clip given to PlayOneShot and how many were played.</summary>
        public AudioClip LastOneShot;
        public int OneShotCount;
        public int PlayCount;

        public bool isPlaying { get { return playing; } }
        /// <summary>
        /// isPlaying stays true and time never advances until Pause or Stop, unlike Unity, where a
        /// clip that is not looping stops by itself at its end and time moves with playback.
        /// </summary>
        public void Play() { if (clip != null) { playing = true; PlayCount++; } }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; time = 0; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        /// <summary>
        /// volumeScale is ignored and isPlaying is not set; the call only records the clip and
        /// bumps the count, unlike Unity, which plays the clip at that volume.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { LastOneShot = c; OneShotCount++; }
    }

    // ---- animation: records what the game asks for
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>Stand-in record: every trigger set, in order.</summary>
        public List<string> Triggers = new List<string>();
        /// <summary>Stand-in record: the last state given to Play.</summary>
        public string CurrentState;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
        public void SetTrigger(string name) { Triggers.Add(name); }
        public int GetTriggerCount(string name) { return Triggers.FindAll(t => t == name).Count; }
        public void Play(string stateName) { CurrentState = stateName; }
    }

    // ---- 2D physics components: state only, bodies are not moved.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        /// <summary>
        /// Adds the force straight to velocity, unlike Unity, which applies it in the physics step
        /// scaled by the body's mass.
        /// </summary>
        public void AddForce(Vector2 force) { velocity += force; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider { }

    public class Collision2D
    {
        readonly Collider2D other;
        /// <summary>Stand-in constructor: the host builds the collision a physics engine would report.</summary>
        public Collision2D(Collider2D other) { this.other = other; }
        public Collider2D collider { get { return other; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float fraction;
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
