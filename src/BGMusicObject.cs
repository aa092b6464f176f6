/*
 * Asset describing one looping music track: its clip, its own volume and its pitch. The source
 * volume is the asset volume scaled by the music master volume, and ChangeVolume recomputes it
 * after a master change.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BGMusic", menuName = "Audio Data/Background Music", order = 1101)]
public class BGMusicObject : AudioObject
{

    [SerializeField]
    protected AudioClip clip;

    [Range(0f, 1f)]
    [SerializeField]
    private float m_targetVolume;

    [Range(-3f, 3f)]
    [SerializeField]
    private float m_targetPitch;

    public float TargetVolume { get { return m_targetVolume; } }
    /// <summary>
    /// Example: a target of 0.8 with a master of 0.5 gives 0.4.
    /// </summary>
    public float ProcessedVolume { get { return m_targetVolume * AudioControlMaster.Instance.BGMVolume; } }

    public override void Play()
    {
        AudioSource audioSource = SoundManager.Instance.GetSFXAudioSource();
        Play(audioSource);
    }

    public override void Play(AudioSource audioSource)
    {
        ConfigureAudioSource(audioSource);
        // Stop before Play makes a source that is already playing restart the clip from the
        // beginning.
        audioSource.Stop();
        audioSource.Play();
        Debug.Log("Play " + audioSource.name);
    }



    protected override void ConfigureAudioSource(AudioSource audioSource)
    {
        audioSource.clip = clip;
        Debug.LogWarning("TODO: Multiply by BGM music volume");
        audioSource.volume = ProcessedVolume;
        audioSource.pitch = m_targetPitch;
        audioSource.loop = true;
        Debug.Log("Configured, clip: " + clip.name);
    }

    public override void ChangeVolume(AudioSource audioSource)
    {
        audioSource.volume = ProcessedVolume;
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }
}
