/*
 * Base for audio assets that set up an AudioSource, play through it and rescale its volume when a
 * master volume changes.
 */
using UnityEngine;

public abstract class AudioObject : ScriptableObject
{
    public abstract void Play();
    public abstract void Play(AudioSource audioSource);
    public abstract void ChangeVolume(AudioSource audioSource);
    protected abstract void ConfigureAudioSource(AudioSource audioSource);
    public void Stop(AudioSource audioSource)
    {
        audioSource.Stop();
    }
}
