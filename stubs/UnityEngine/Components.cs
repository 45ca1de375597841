// Stand-in for the Unity engine (UnityEngine): plain built-in components (colliders, renderers, camera, audio, particles).
using System;

namespace UnityEngine;

public class Collider : Component
{
    [SerializeField] bool m_enabled = true;
    public bool enabled { get => m_enabled; set => m_enabled = value; }
}
public class BoxCollider : Collider
{
    [SerializeField] Vector3 m_size = Vector3.one, m_center;
    public Vector3 size { get => m_size; set => m_size = value; }
    public Vector3 center { get => m_center; set => m_center = value; }
}

public class Renderer : Component
{
    [SerializeField] bool m_enabled = true;
    [SerializeField] Material m_material;
    public bool enabled { get => m_enabled; set => m_enabled = value; }
    public Material material { get => m_material; set => m_material = value; }
}

public class Camera : Behaviour { }

public class AudioListener : Behaviour { public static float volume { get; set; } = 1f; }

// Nothing is heard: isPlaying is true after Play until Stop, or until the clip's length has passed when not looping.
public class AudioSource : Behaviour
{
    [SerializeField] AudioClip m_clip;
    public bool mute, loop, playOnAwake = true;
    public float volume = 1f, pitch = 1f;
    bool m_playing;
    float m_startedAt, m_oneShotEnd;

    public AudioClip clip { get => m_clip; set => m_clip = value; }
    public bool isPlaying
    {
        get
        {
            if (m_playing && (m_clip == null || !loop && time >= m_clip.length)) m_playing = false;
            return m_playing || Time.realtimeSinceStartup < m_oneShotEnd;
        }
    }
    public float time
    {
        get => m_playing ? Time.realtimeSinceStartup - m_startedAt : 0f;
        set => m_startedAt = Time.realtimeSinceStartup - value;
    }
    void Awake() { if (playOnAwake && m_clip != null) Play(); }
    public void Play() { m_playing = m_clip != null; m_startedAt = Time.realtimeSinceStartup; }
    public void Stop() { m_playing = false; m_oneShotEnd = 0f; }
    public void Pause() => m_playing = false;
    // A one-shot keeps the source busy for the clip's length, as isPlaying reports in Unity.
    public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
    public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) m_oneShotEnd = Math.Max(m_oneShotEnd, Time.realtimeSinceStartup + clip.length); }
}

public class ParticleSystem : Component
{
    public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, startDelay, playbackSpeed = 1f, time;
    public bool loop = true, playOnAwake = true;
    bool m_playing;
    public bool isPlaying => m_playing;
    public void Simulate(float t, bool withChildren = true, bool restart = true) => time = (restart ? 0 : time) + t;
    public void Play() => m_playing = true;
    public void Play(bool withChildren) => m_playing = true;
    public void Stop() => m_playing = false;
    public void Stop(bool withChildren) => m_playing = false;
    public void Pause() => m_playing = false;
    public void Clear() { }
}
public class ParticleSystemRenderer : Renderer { }
public struct Particle { public Vector3 position; public float size; public Color color; }
public class ParticleEmitter : Component { }
public enum ParticleRenderMode { Billboard = 0, SortedBillboard = 2, Stretch = 3, HorizontalBillboard = 4, VerticalBillboard = 5 }
public class ParticleRenderer : Renderer { }

