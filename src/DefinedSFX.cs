/*
 * Sound effect asset with one fixed clip, volume and pitch. The volume is scaled by the
 * sound-effect master volume. It remembers the last source it played through, so isPlaying and
 * Stop act on that source.
 */
using UnityEngine;

/// <summary>
/// A sound effect with defined parameters
/// </summary>
[CreateAssetMenu(fileName = "BGMusic", menuName = "Audio Data/SFX", order = 1102)]
public class DefinedSFX : SFXObject
{
    [SerializeField]
    protected AudioClip clip;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_targetVolume;

    [Range(-3f, 3f)]
    [SerializeField]
    private float m_targetPitch;

    /// <summary>
    /// The asset is shared, so this holds only the most recent source; after several overlapping
    /// plays, Stop and isPlaying refer to the last one.
    /// </summary>
    private AudioSource cachedAudioSource;

    public float TargetVolume { get { return m_targetVolume; } }
    public bool isPlaying { get { return cachedAudioSource != null && cachedAudioSource.isPlaying; } }

    public override void Play()
    {
        // Takes an idle pooled source from SoundManager instead of using a source of its own.
        cachedAudioSource = SoundManager.Instance.GetSFXAudioSource();
        Play(cachedAudioSource);
    }

    public override void Play(AudioSource audioSource)
    {
        cachedAudioSource = audioSource;
        ConfigureAudioSource(audioSource);
        audioSource.Play();
    }

    protected override void ConfigureAudioSource(AudioSource audioSource)
    {
        audioSource.clip = GetAudioClip();
        audioSource.loop = base.ShouldLoop;
        // Example: a target of 0.6 with a master of 0.5 plays at 0.3.
        audioSource.volume = m_targetVolume * AudioControlMaster.Instance.SFXVolume;
        audioSource.pitch = m_targetPitch;
    }

    protected override AudioClip GetAudioClip()
    {
        return clip;
    }

    public override void ChangeVolume(AudioSource audioSource)
    {
        audioSource.volume = m_targetVolume * AudioControlMaster.Instance.SFXVolume;
    }

    /// <summary>
    /// Called to directly stop the sfx
    /// </summary>
    public void Stop()
    {
        // Needs an earlier Play; before that the cached source is null.
        cachedAudioSource.Stop();
    }
}
