/*
 * Sound effect asset whose volume and pitch are drawn through GetRandomInRange on every play, so
 * repeated plays vary. The drawn volume is scaled by the sound-effect master volume. Play sets the
 * source fields itself and does not call ConfigureAudioSource, so changes to one must be mirrored
 * in the other.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BGMusic", menuName = "Audio Data/SFX (Semirandom) ", order = 1103)]
public class RandomizedSFX : SFXObject
{
    [SerializeField]
    protected AudioClip clip;

    [SerializeField]
    private MinMaxValues m_targetVolume;

    [SerializeField]
    private MinMaxValues m_targetPitch;

    public MinMaxValues TargetVolume { get { return m_targetVolume; } }    

    public override void Play()
    {
        AudioSource audioSource = SoundManager.Instance.GetSFXAudioSource();
        Play(audioSource);
    }

    public override void Play(AudioSource audioSource)
    {
        audioSource.clip = clip;
        audioSource.loop = ShouldLoop;
        audioSource.volume = m_targetVolume.GetRandomInRange() * AudioControlMaster.Instance.SFXVolume;
        audioSource.pitch = m_targetPitch.GetRandomInRange();
        audioSource.Play();
    }

    protected override void ConfigureAudioSource(AudioSource audioSource)
    {
        audioSource.clip = GetAudioClip();
        audioSource.loop = ShouldLoop;
        audioSource.volume = m_targetVolume.GetRandomInRange() * AudioControlMaster.Instance.SFXVolume;
        audioSource.pitch = m_targetPitch.GetRandomInRange();
    }

    protected override AudioClip GetAudioClip()
    {
        return clip;
    }

    public override void ChangeVolume(AudioSource audioSource)
    {
        // Draws a new volume, so a master volume change also picks a new random level instead of
        // keeping the one in use.
        audioSource.volume = m_targetVolume.GetRandomInRange() * AudioControlMaster.Instance.SFXVolume;
    }
}
