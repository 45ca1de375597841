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
    [SerializeField] Vector3 m_size = Vector3.one;
    public Vector3 size { get => m_size; set => m_size = value; }
}

public class Renderer : Component { }

public class Camera : Behaviour { }

public class AudioListener : Behaviour { }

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
            if (m_playing && (m_clip == null || !loop && Time.realtimeSinceStartup - m_startedAt >= m_clip.length)) m_playing = false;
            return m_playing || Time.realtimeSinceStartup < m_oneShotEnd;
        }
    }
    void Awake() { if (playOnAwake && m_clip != null) Play(); }
    public void Play() { m_playing = m_clip != null; m_startedAt = Time.realtimeSinceStartup; }
    public void Stop() { m_playing = false; m_oneShotEnd = 0f; }
    // A one-shot keeps the source busy for the clip's length, as isPlaying reports in Unity.
    public void PlayOneShot(AudioClip clip) { if (clip != null) m_oneShotEnd = Math.Max(m_oneShotEnd, Time.realtimeSinceStartup + clip.length); }
}

public class ParticleSystem : Component
{
    public float startSize = 1f, startSpeed = 5f, time;
    public void Simulate(float t, bool withChildren = true, bool restart = true) => time = (restart ? 0 : time) + t;
}
public class ParticleSystemRenderer : Renderer { }
public struct Particle { }
public class ParticleEmitter : Component { }
public enum ParticleRenderMode { }
public class ParticleRenderer : Renderer { }

