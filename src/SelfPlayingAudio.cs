using UnityEngine;

/// <summary>
/// Audio which plays itself when enabled.
/// The sound ONLY lasts as long as the object itself.
/// </summary>
public class SelfPlayingAudio : MonoBehaviour {

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioObject audioObject;

    /// <summary>
    /// Falls back to the AudioSource on the same object when none is assigned.
    /// </summary>
    private void Awake()
    {
        if(!audioSource) { audioSource = GetComponent<AudioSource>(); }
    }

    /// <summary>
    /// Subscribing before playing means volume changes made while the object is enabled are
    /// applied.
    /// </summary>
    private void OnEnable()
    {
        AudioControlMaster.Instance.OnSFXVolumeChange += VolumeChangeHandler;
        // Play sets the volume again, so this call has no effect for the shown subclasses.
        audioObject.ChangeVolume(audioSource);
        audioObject.Play(audioSource);        
    }

    private void OnDisable()
    {
        AudioControlMaster.Instance.OnSFXVolumeChange -= VolumeChangeHandler;
    }

    void VolumeChangeHandler(float newVolume)
    {
        audioObject.ChangeVolume(audioSource);
    }
}
