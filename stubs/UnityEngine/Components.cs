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
        public void SetPixel(int x, int y, Color c) { }
        public void Apply() { }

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
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public TextAsset(string text, string name) { content = text; this.name = name; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Sprite : Object { }

    // ---- renderers
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public Material material
        {
            get { if (mats.Length == 0) mats = new[] { new Material { name = "Default-Material" } }; return mats[0]; }
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class GUIText : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 10f;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy) { var c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
                return null;
            }
        }
    }

    // ---- audio
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f, time;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        bool playing;
        /// <summary>Stand-in record: the last clip given to PlayOneShot and how many were played.</summary>
        public AudioClip LastOneShot;
        public int OneShotCount;
        public int PlayCount;

        public bool isPlaying { get { return playing; } }
        public void Play() { if (clip != null) { playing = true; PlayCount++; } }
        public void Play(ulong delay) { Play(); }
        public void Pause() { playing = false; }
        public void Stop() { playing = false; time = 0; }
        public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
        public void PlayOneShot(AudioClip c, float volumeScale) { LastOneShot = c; OneShotCount++; }
    }

    // ---- animation: records what the game asks for
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>Stand-in record: every trigger set, in order.</summary>
        public List<string> Triggers = new List<string>();
        /// <summary>Stand-in record: every state given to Play, in order; CurrentState is the last one.</summary>
        public List<string> PlayedStates = new List<string>();
        public string CurrentState;
        public float speed = 1f;

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool b; return bools.TryGetValue(name, out b) && b; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float f; return floats.TryGetValue(name, out f) ? f : 0f; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int i; return ints.TryGetValue(name, out i) ? i : 0; }
        public void SetTrigger(string name) { Triggers.Add(name); }
        public void ResetTrigger(string name) { }
        public int GetTriggerCount(string name) { return Triggers.FindAll(t => t == name).Count; }
        public void Play(string stateName) { CurrentState = stateName; PlayedStates.Add(stateName); }
        public void Play(string stateName, int layer) { Play(stateName); }
        public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
    }

    // ---- 2D physics components: state only, bodies are not moved.
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f, mass = 1f, drag, angularVelocity;
        public bool isKinematic, fixedAngle;
        public void AddForce(Vector2 force) { velocity += force; }
        public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }
        public bool IsSleeping() { return false; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        public Vector2 center { get { return offset; } set { offset = value; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        public Vector2 offset;
    }
    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public class Collision2D
    {
        readonly Collider2D other;
        /// <summary>Stand-in constructor: the host builds the collision a physics engine would report.</summary>
        public Collision2D(Collider2D other) { this.other = other; }
        public Collider2D collider { get { return other; } }
        public GameObject gameObject { get { return other == null ? null : other.gameObject; } }
        public Transform transform { get { return other == null ? null : other.transform; } }
        public Rigidbody2D rigidbody { get { return other == null ? null : other.GetComponent<Rigidbody2D>(); } }
        public Vector2 relativeVelocity;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance, fraction;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody2D rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody2D>(); } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }
}
