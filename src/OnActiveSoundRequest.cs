/*
 * Plays every wakeup clip once through the shared SoundManager whenever the object is enabled, and
 * every goSleep clip whenever it is disabled.
 */
using UnityEngine;

public class OnActiveSoundRequest : MonoBehaviour
{
    public AudioClip[] wakeupSounds;
    public AudioClip[] goSleepSounds;

    private void OnEnable()
    {
        foreach(AudioClip clip in wakeupSounds)
        {
            SoundManager.instance.PlayOneShot(clip);
        }
    }

    private void OnDisable()
    {
        foreach (AudioClip clip in goSleepSounds)
        {
            SoundManager.instance.PlayOneShot(clip);
        }
    }
}
