// A stand-in for the Unity engine: animation, audio, 2D physics, cameras and rendering as plain records
// that let the game's scripts run and let a run see what they did. Nothing is simulated or drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Host record: the state last played.
        /// </summary>
        public string currentState { get; private set; } = "";

        public void Play(string stateName) => currentState = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentState);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;

        public AnimatorStateInfo(string state) => this.state = state;

        /// <summary>
        /// Only the bare state name matches here, whereas Unity's IsName also accepts the name with
        /// its layer name in front.
        /// </summary>
        public bool IsName(string name) => name == state;
    }

    public class AudioSource : Component
    {
        float level = 1;
        public float time;

        public float volume { get => level; set => level = Mathf.Clamp(value, 0, 1); }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
    }

    /// <summary>
    /// Touching: both enabled on active objects and their boxes (position + offset, size) overlap.
    /// </summary>
    public class Collider2D : Behaviour
    {
        /// <summary>
        /// Touching is worked out from the two boxes at call time, ignoring rotation and scale, and
        /// a collider that is not a BoxCollider2D fails the cast. Unity instead reports the
        /// contacts found in the last physics step.
        /// </summary>
        public bool IsTouching(Collider2D other) => Live(this) && Live(other) && Overlaps((BoxCollider2D)this, (BoxCollider2D)other);

        public bool IsTouchingLayers(int layerMask) =>
            Host.objects.Where(g => (layerMask & 1 << g.layer) != 0).SelectMany(g => g.components)
                .OfType<Collider2D>().Any(c => c != this && IsTouching(c));

        static bool Live(Collider2D c) => c.enabled && c.gameObject.activeInHierarchy;

        static bool Overlaps(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return Math.Abs(pa.x + a.offset.x - pb.x - b.offset.x) <= (a.size.x + b.size.x) / 2
                && Math.Abs(pa.y + a.offset.y - pb.y - b.offset.y) <= (a.size.y + b.size.y) / 2;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        public Collision2D(GameObject other) => gameObject = other;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1;
        bool sleeping;

        public void Sleep() => sleeping = true;
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        /// <summary>
        /// Adds the torque to the angular velocity, whose size stays within maxAngularVelocity.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The torque goes straight onto the angular velocity along world axes, at once.
            // Unity's AddRelativeTorque takes it in the body's local axes and applies it during
            // the physics step.
            Vector3 v = angularVelocity + torque;
            float size = (float)Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
            angularVelocity = size > maxAngularVelocity ? v * (maxAngularVelocity / size) : v;
        }
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class ParticleSystem : Component
    {
        public Color startColor;
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material(null) };

        public Material material => materials[0];
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);
    }

    /// <summary>
    /// The renderer is not rebuilt, so every shader name is found.
    /// </summary>
    public class Shader : Object
    {
        static readonly List<string> properties = new List<string>();

        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name)) properties.Add(name);
            return properties.IndexOf(name);
        }

        internal static string PropertyName(int id) => properties[id];
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader;
        public int renderQueue;

        public Material(Shader shader) => this.shader = shader;

        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetFloat(int nameID, float value) => SetFloat(Shader.PropertyName(nameID), value);
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class RenderTexture : Object
    {
        public readonly int width, height;
        public bool enableRandomWrite;
        bool created;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }

        public bool Create() => created = true;
        public bool IsCreated() => created;
        public void Release() => created = false;
    }

    public static class Graphics
    {
        /// <summary>
        /// Host record: every blit, with the material it was drawn through (null for a straight copy).
        /// </summary>
        public static readonly List<(RenderTexture source, RenderTexture destination, Material material)> blits =
            new List<(RenderTexture, RenderTexture, Material)>();

        public static void Blit(RenderTexture source, RenderTexture destination) => Blit(source, destination, null);
        public static void Blit(RenderTexture source, RenderTexture destination, Material mat) => blits.Add((source, destination, mat));
    }

    /// <summary>
    /// Records its kernels, bound textures and dispatches.
    /// </summary>
    public class ComputeShader : Object
    {
        public readonly List<string> kernels = new List<string>();
        public readonly Dictionary<string, RenderTexture> textures = new Dictionary<string, RenderTexture>();
        public readonly List<(int kernel, int x, int y, int z)> dispatches = new List<(int, int, int, int)>();

        public int FindKernel(string name)
        {
            if (!kernels.Contains(name)) kernels.Add(name);
            return kernels.IndexOf(name);
        }

        /// <summary>
        /// The kernelIndex is ignored, so a texture bound under a name serves every kernel; Unity
        /// binds it to the given kernel only.
        /// </summary>
        public void SetTexture(int kernelIndex, string name, RenderTexture texture) => textures[name] = texture;
        public void Dispatch(int kernelIndex, int x, int y, int z) => dispatches.Add((kernelIndex, x, y, z));
    }
}
