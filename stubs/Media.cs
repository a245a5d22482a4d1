// Plain stand-in for the Unity engine's renderers, materials, drawing, sound, particles and JSON.
// Not a renderer: renderers keep their settings and draw nothing, sound plays nothing.
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;

        /// <summary>This renderer's own material.</summary>
        public Material material => own ??= new Material("Standard");
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        internal readonly int passes;

        internal Shader(string source) { passes = Regex.Matches(source, @"\bPass\b").Count; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        /// <summary>A material for the shader written in contents.</summary>
        public Material(string contents) { shader = new Shader(contents); }

        public Shader shader { get; }
        public int passCount => shader.passes;

        public bool SetPass(int pass) => pass < passCount;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    /// <summary>Immediate-mode drawing: takes the calls and draws nothing.</summary>
    public static class GL
    {
        public const int QUADS = 7;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void Begin(int mode) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void End() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 0) { this.name = name; this.length = length; }

        /// <summary>Seconds, as the maker of the clip gives them.</summary>
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>Plays the clip on a new object at that point, removed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var player = new GameObject("One shot audio");
            player.transform.position = position;
            var source = player.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(player, clip.length);
        }
    }

    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;

        /// <summary>Particles emitted by Emit.</summary>
        public int particleCount { get; private set; }

        public EmissionModule emission => new EmissionModule(this);

        public void Emit(int count) => particleCount += count;

        /// <summary>Writes through to its particle system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;

            internal EmissionModule(ParticleSystem system) { this.system = system; }

            public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        /// <summary>Text that is not JSON throws ArgumentException.</summary>
        public static T FromJson<T>(string json)
        {
            try { return JsonSerializer.Deserialize<T>(json, options); }
            catch (JsonException e) { throw new ArgumentException(e.Message, e); }
        }
    }
}
