/*
 * Plays short sounds through an AudioSource that the shared instance adds to its own GameObject.
 * When no clip is given, it loads a default button clip once and plays that instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance = null;

    private AudioSource _mainAudio = null;
    private AudioClip _defaultClip = null;

    void Awake()
    {
        // Only the first instance becomes the shared one, but every copy still adds its own
        // AudioSource.
        if (instance == null)
        {
            instance = this;
        }

        SingltonToInit();
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public void SingltonToInit()
    {
        if (null == _mainAudio)
        {
            _mainAudio = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlayOneShot(AudioClip clip)
    {
        if (null == _defaultClip)
            _defaultClip = ResourceManager.Load<AudioClip>("Audio/se/Btn_Default");

        if (null == clip)
            clip = _defaultClip;

        if (null != _mainAudio && null != clip)
            _mainAudio.PlayOneShot(clip);
    }
}
