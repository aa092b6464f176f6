/*
 * Sound effect asset that picks one of several clips at random on each play, with a fixed volume
 * and pitch scaled by the sound-effect master volume.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BGMusic", menuName = "Audio Data/SFX (Multiple)", order = 1104)]
public class SFXMultiple : SFXObject
{
    [SerializeField]
    private AudioClip[] clips;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_targetVolume;

    [Range(-3f, 3f)]
    [SerializeField]
    private float m_targetPitch;

    public float TargetVolume { get { return m_targetVolume; } }

    public override void Play()
    {
        Play(SoundManager.Instance.GetSFXAudioSource());
    }

    public override void Play(AudioSource audioSource)
    {        
        ConfigureAudioSource(audioSource);
        audioSource.Play();
    }

    protected override void ConfigureAudioSource(AudioSource audioSource)
    {
        audioSource.clip = GetAudioClip();
        audioSource.loop = ShouldLoop;
        audioSource.volume = m_targetVolume * AudioControlMaster.Instance.SFXVolume;
        audioSource.pitch = m_targetPitch;
    }

    protected override AudioClip GetAudioClip()
    {
        // The upper bound is exclusive: with 3 clips the index is 0, 1 or 2. The array needs at
        // least one clip.
        return clips[Random.Range(0, clips.Length)];
    }

    public override void ChangeVolume(AudioSource audioSource)
    {
        Debug.Log("Change volume Called");
        audioSource.volume = m_targetVolume * AudioControlMaster.Instance.SFXVolume;
    }

}
