// A plain stand-in for the Unity engine's sound, light, looks and UI, written from what the game's
// scripts call: each keeps its state, and nothing is heard or drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float end;

        public void Play() => end = Time.time + (clip?.length ?? 0);

        /// <summary>True for the clip's length after Play.</summary>
        public bool isPlaying => clip != null && Time.time < end;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Light : Component
    {
        public Color color = Color.white;
    }

    public class Material : Object { }

    public abstract class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public static class Shader
    {
        static readonly Dictionary<string, object> globals = new();

        public static void SetGlobalColor(string name, Color value) => globals[name] = value;
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static Color GetGlobalColor(string name) => globals.TryGetValue(name, out object value) ? (Color)value : default;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object value) ? (float)value : 0f;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
