// Stand-in for the Unity engine (UnityEngine): plain built-in components (colliders, renderers, camera, audio, particles).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_enabled = true;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public bool isTrigger;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
    }
    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_size = Vector3.one, m_center;
        public Vector3 size { get { return m_size; } set { m_size = value; } }
        public Vector3 center { get { return m_center; } set { m_center = value; } }
    }
    public class SphereCollider : Collider { public float radius = 0.5f; public Vector3 center; }

    public class Renderer : Component
    {
        [SerializeField] bool m_enabled = true;
        [SerializeField] Material m_material;
        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        public Material material { get { return m_material; } set { m_material = value; } }
        public Material sharedMaterial { get { return m_material; } set { m_material = value; } }
        public Material[] sharedMaterials { get { return m_material != null ? new[] { m_material } : new Material[0]; } set { m_material = value != null && value.Length > 0 ? value[0] : null; } }
        public Material[] materials { get { return sharedMaterials; } set { sharedMaterials = value; } }
        public bool isVisible { get { return m_enabled; } }
        public int sortingOrder { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Camera c in Object.FindObjectsOfType(typeof(Camera)))
                    if (c.enabled) { if (c.gameObject.tag == "MainCamera") return c; if (any == null) any = c; }
                return any;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Array.ConvertAll(Object.FindObjectsOfType(typeof(Camera)), o => (Camera)o); } }
        public bool orthographic = true;
        public float orthographicSize = 1f, fieldOfView = 60f, nearClipPlane = -10f, farClipPlane = 10f, depth;
        public int cullingMask = -1;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public RenderTexture targetTexture;
        public Rect pixelRect { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
        public float pixelWidth { get { return pixelRect.width; } }
        public float pixelHeight { get { return pixelRect.height; } }
        public float aspect { get { return pixelHeight > 0 ? pixelWidth / pixelHeight : 1f; } }
        // Orthographic mapping: the view spans 2*orthographicSize world units vertically around the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var r = pixelRect;
            float s = 2f * orthographicSize / Math.Max(1f, r.height);
            return transform.TransformPoint(new Vector3((p.x - r.x - r.width / 2f) * s, (p.y - r.y - r.height / 2f) * s, p.z));
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var r = pixelRect;
            float s = Math.Max(1f, r.height) / (2f * orthographicSize);
            var l = transform.InverseTransformPoint(p);
            return new Vector3(l.x * s + r.x + r.width / 2f, l.y * s + r.y + r.height / 2f, l.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) { var r = pixelRect; return ScreenToWorldPoint(new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z)); }
        public Vector3 WorldToViewportPoint(Vector3 p) { var r = pixelRect; var s = WorldToScreenPoint(p); return new Vector3((s.x - r.x) / r.width, (s.y - r.y) / r.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) { var r = pixelRect; return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z); }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(p), transform.forward); }
        public void Render() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    // Nothing is heard: isPlaying is true after Play until Stop, or until the clip's length has passed when not looping.
    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_clip;
        public bool mute, loop, playOnAwake = true, ignoreListenerVolume, bypassEffects;
        public float volume = 1f, pitch = 1f, minDistance = 1f, maxDistance = 500f, panLevel = 1f;
        public int priority = 128;
        bool m_playing;
        float m_startedAt, m_pausedAt = -1f;

        public AudioClip clip { get { return m_clip; } set { m_clip = value; } }
        public bool isPlaying
        {
            get
            {
                if (!m_playing || m_clip == null) return false;
                if (!loop && time >= m_clip.length) m_playing = false;
                return m_playing;
            }
        }
        public float time
        {
            get { return !m_playing ? 0f : m_pausedAt >= 0 ? m_pausedAt : Time.realtimeSinceStartup - m_startedAt; }
            set { m_startedAt = Time.realtimeSinceStartup - value; }
        }
        void Awake() { if (playOnAwake && m_clip != null) Play(); }
        public void Play() { m_playing = m_clip != null; m_startedAt = Time.realtimeSinceStartup; m_pausedAt = -1f; }
        public void Play(ulong delay) { Play(); }
        public void Stop() { m_playing = false; m_pausedAt = -1f; }
        public void Pause() { if (m_playing && m_pausedAt < 0) m_pausedAt = time; }
        public void UnPause() { if (m_pausedAt >= 0) { m_startedAt = Time.realtimeSinceStartup - m_pausedAt; m_pausedAt = -1f; } }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, startDelay, playbackSpeed = 1f, duration = 5f, time;
        public float startRotation, emissionRate = 10f;
        public Color startColor = Color.white;
        public bool loop = true, playOnAwake = true, enableEmission = true;
        public int maxParticles = 1000;
        bool m_playing, m_paused;
        public bool isPlaying { get { return m_playing; } }
        public bool isPaused { get { return m_paused; } }
        public bool isStopped { get { return !m_playing; } }
        public int particleCount { get { return 0; } }
        public void Simulate(float t) { time += t; }
        public void Simulate(float t, bool withChildren) { time += t; }
        public void Simulate(float t, bool withChildren, bool restart) { if (restart) time = 0; time += t; }
        public void Play() { m_playing = true; m_paused = false; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { m_playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { m_paused = true; }
        public void Pause(bool withChildren) { Pause(); }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public bool IsAlive() { return m_playing; }
        public bool IsAlive(bool withChildren) { return m_playing; }
    }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4 }
    public class ParticleSystemRenderer : Renderer { public ParticleSystemRenderMode renderMode; public float lengthScale = 2f, velocityScale; }

    public struct Particle
    {
        public Vector3 position, velocity, angularVelocity3D;
        public float energy, startEnergy, size, rotation, angularVelocity;
        public Color color;
    }
    public class ParticleEmitter : Component
    {
        public bool emit = true, useWorldSpace;
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
        public Particle[] particles = new Particle[0];
        public int particleCount { get { return particles.Length; } }
        public void Emit() { }
        public void Emit(int count) { }
        public void ClearParticles() { particles = new Particle[0]; }
        public void Simulate(float deltaTime) { }
    }
    public enum ParticleRenderMode { Billboard = 0, Stretch = 3, SortedBillboard = 2, HorizontalBillboard = 4, VerticalBillboard = 5 }
    public class ParticleRenderer : Renderer { public ParticleRenderMode particleRenderMode; public float lengthScale, velocityScale, maxParticleSize = 0.25f; }
}

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string layerName) { return layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1; }
        public static string LayerToName(int layer) { return layer == 0 ? "Default" : layer == 5 ? "UI" : ""; }
    }
    // Nothing collides: raycasts hit nothing.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { hitInfo = new RaycastHit(); return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { hitInfo = new RaycastHit(); return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) { return new RaycastHit[0]; }
    }
    public class Font : Object
    {
        public Material material { get; set; }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font { m_name = fontname }; }
    }
}
