using System;
using UnityEngine;

/// <summary>
/// Effect player: plays an Animation and reports the events its clips fire. A clip event calls
/// AnimEvent_Impact(slot) or AnimEvent_Particle(slot) on this component, which calls
/// eventCallback(this, Impact/Particle, slot). m_anim defaults to the Animation on this object and
/// m_particles to the ParticleSystems under it.
/// </summary>
public class Sfx : MonoBehaviour
{
    public Animation m_anim;
    public ParticleSystem[] m_particles;

    public Action<Sfx, SfxEventType, string> eventCallback;

    private bool _isInit;

    void Awake()
    {
        _Init();
    }

    private void _Init()
    {
        if (_isInit)
        {
            return;
        }
        _isInit = true;

        if (m_anim == null)
        {
            m_anim = GetComponent<Animation>();
        }

        if (m_particles == null || m_particles.Length == 0)
        {
            m_particles = GetComponentsInChildren<ParticleSystem>(true);
        }
    }

    /// <summary>
    /// Plays the current clip, or animName's clip when given, at speed. reverse plays it backwards
    /// from its end; rewind starts it again from the beginning even if it is still playing or held
    /// at its end.
    /// </summary>
    public void StartSfx(bool reverse = false, string animName = null, bool rewind = false, float speed = 1f)
    {
        _Init();
        if (m_anim == null)
        {
            return;
        }

        if (!string.IsNullOrEmpty(animName))
        {
            ChangeAnimationState(animName);
        }

        AnimationClip clip = m_anim.clip;
        AnimationState state = clip != null ? m_anim[clip.name] : null;
        if (state != null)
        {
            state.speed = reverse ? -speed : speed;
            if (reverse)
            {
                state.normalizedTime = 1f;
            }
            else if (rewind)
            {
                state.normalizedTime = 0f;
            }
        }

        m_anim.Play();
    }

    public void StopSfx()
    {
        _Init();
        if (m_anim != null)
        {
            m_anim.Stop();
        }
        SetParticlesActive(false);
    }

    public void SetParticlesActive(bool active)
    {
        _Init();
        if (m_particles == null)
        {
            return;
        }

        for (int i = 0; i < m_particles.Length; i++)
        {
            if (m_particles[i] != null)
            {
                m_particles[i].gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// Calls action with the object named name under this effect (inactive ones included), or with
    /// null when there is none.
    /// </summary>
    public void SetParam(string name, Action<GameObject> action)
    {
        GameObject found = null;
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
        {
            if (t.name == name)
            {
                found = t.gameObject;
                break;
            }
        }

        if (action != null)
        {
            action(found);
        }
    }

    /// <summary>
    /// Makes animName's clip the one StartSfx plays. Unknown names are ignored.
    /// </summary>
    public void ChangeAnimationState(string animName)
    {
        _Init();
        if (m_anim == null)
        {
            return;
        }

        AnimationState state = m_anim[animName];
        if (state != null)
        {
            m_anim.clip = state.clip;
        }
    }

    #region 애니메이션 이벤트
    /// <summary>
    /// Clip event and direct call: plays animName's clip from the beginning.
    /// </summary>
    public void AnimEvent_PlayAnim(string animName)
    {
        StartSfx(false, animName, true);
    }

    public void AnimEvent_Impact(string slotName)
    {
        if (eventCallback != null)
        {
            eventCallback(this, SfxEventType.Impact, slotName);
        }
    }

    /// <summary>
    /// Shows and plays the particle named slotName, then reports it.
    /// </summary>
    public void AnimEvent_Particle(string slotName)
    {
        _Init();
        if (m_particles != null)
        {
            for (int i = 0; i < m_particles.Length; i++)
            {
                ParticleSystem ps = m_particles[i];
                if (ps != null && ps.name == slotName)
                {
                    ps.gameObject.SetActive(true);
                    ps.Play();
                }
            }
        }

        if (eventCallback != null)
        {
            eventCallback(this, SfxEventType.Particle, slotName);
        }
    }
    #endregion
}
