// Stand-in for the Unity engine: rendering, lights, GUI, sound, animation and particles only hold
// their state, so that the host can print it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static float fogDensity;
        public static Color fogColor;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// A name not yet found makes and stores a new Shader in this stub, where Unity returns
        /// null.
        /// </summary>
        public static Shader Find(string name) =>
            shaders.TryGetValue(name, out Shader s) ? s : shaders[name] = new Shader { name = name };
    }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material(Shader shader) { this.shader = shader; }

        public bool HasProperty(string propertyName) => floats.ContainsKey(propertyName);
        public float GetFloat(string propertyName) => floats.TryGetValue(propertyName, out float value) ? value : 0;
        public void SetFloat(string propertyName, float value) => floats[propertyName] = value;

        // Blends the colour and the float values that both materials have.
        public void Lerp(Material start, Material end, float t)
        {
            color = Color.Lerp(start.color, end.color, t);
            foreach (string key in start.floats.Keys.Intersect(end.floats.Keys).ToList())
                floats[key] = Mathf.Lerp(start.floats[key], end.floats[key], t);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material(Shader.Find("Diffuse"));
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
    }

    public class Camera : Behaviour { }

    public class Font : Object
    {
        public Material material = new Material(Shader.Find("GUI/Text Shader"));
    }

    public class GUIText : Behaviour
    {
        public string text;
        public int fontSize;
        public Font font = new Font();
        public Vector2 pixelOffset;
    }

    public class GUITexture : Behaviour
    {
        public Color color = Color.white;
        public Texture texture;
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
        public Vector3 worldVelocity;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true for good in this stub, while Unity clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public enum WrapMode { Default, Once, Loop, PingPong }

    public class AnimationClip : Object { }

    public class AnimationState
    {
        public string name;
        public WrapMode wrapMode;
        public float speed = 1;
        public int layer;
        public bool enabled;
    }

    // Holds which clips play: a cross-fade replaces the clip playing in the same layer.
    public class Animation : Behaviour
    {
        public WrapMode wrapMode;
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>
        /// An unknown name gives a new disabled state in this stub, where Unity returns null.
        /// </summary>
        public AnimationState this[string name] =>
            states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState { name = name };

        public IEnumerable<AnimationState> playing => states.Values.Where(s => s.enabled);

        public void SyncLayer(int layer) { }

        public void Stop()
        {
            foreach (AnimationState s in states.Values)
                s.enabled = false;
        }

        public void Stop(string name) => this[name].enabled = false;

        /// <summary>
        /// Switches at once in this stub, where Unity fades from one clip to the other over time.
        /// </summary>
        public void CrossFade(string name)
        {
            AnimationState next = this[name];
            foreach (AnimationState s in states.Values)
                s.enabled = s == next || (s.enabled && s.layer != next.layer);
        }
    }
}
