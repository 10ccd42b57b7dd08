// Stand-in for the engine's rendering side: no renderer. Cameras give their view maths on a plain
// perspective, renderers and materials keep their settings, particle systems count what they emit,
// and art (textures, sprites, shaders) is a blank placeholder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// Ignores rect and pivot and only keeps the texture and its name, where Unity cuts the
        /// sprite from that area of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture?.name };
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader with the given name, where Unity returns null for a shader
        /// it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Shader shader { get; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name; }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public Vector2 GetTextureOffset(string name) => offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero;
    }

    public class Renderer : Behaviour
    {
        Material instance;
        /// <summary>The renderer's own material, made on first use.</summary>
        public Material material
        {
            get => instance ?? (instance = new Material(Shader.Find("Standard")));
            set => instance = value;
        }
    }
    public class MeshRenderer : Renderer { }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int particleCount { get; private set; }
        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = true; }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = false; }
        /// <summary>
        /// Only adds to a running total, so particleCount never falls, where Unity reports how many
        /// particles are alive now.
        /// </summary>
        public void Emit(int count) { particleCount += count; }
        IEnumerable<ParticleSystem> Systems(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000;
        [Obsolete] public float far { get => farClipPlane; set => farClipPlane = value; }
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main =>
            EngineHost.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float halfH = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z, halfW = halfH * aspect;
            return transform.position + transform.rotation * new Vector3((p.x - 0.5f) * 2 * halfW, (p.y - 0.5f) * 2 * halfH, p.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, near - transform.position);
        }
    }

    /// <summary>A flat screen image placed in viewport coordinates by its transform, plus
    /// pixelInset.</summary>
    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition)
        {
            Vector3 p = transform.position, s = transform.localScale;
            float w = pixelInset.width + s.x * Screen.width, h = pixelInset.height + s.y * Screen.height;
            var rect = new Rect(p.x * Screen.width + pixelInset.x - s.x * Screen.width * 0.5f,
                                p.y * Screen.height + pixelInset.y - s.y * Screen.height * 0.5f, w, h);
            return enabled && gameObject.activeInHierarchy && rect.Contains(screenPosition);
        }
    }
}
