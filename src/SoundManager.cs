/*
 * Gives access through Instance to the sound-effect source pool and the music manager. It starts
 * the default music once and fades a music source out or back in. Instance is set in Awake, so it
 * is null for any caller that runs before that. The fade-in target is the default track's
 * processed volume, captured in Start; master volume changes made later do not move that target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Access point for sound playback: hands out sound effect sources and controls
/// background music transitions and fades.
/// </summary>


public class SoundManager : MonoBehaviour
{

    [SerializeField]
    private BGMManager m_bgmManager;
    [SerializeField]
    private SFXManager m_sfxManager;

    private static SoundManager m_instance;

    
    private float defaultBGSVolume;
    [SerializeField]
    private AudioSource bgm_AudioSource;
    private Coroutine audioFadeCoroutine;

    [SerializeField]
    private BGMusicObject defaultBGMusic;

    public float soundFadeSpeed = 2;

    private bool beganBGM;

    public static SoundManager Instance { get { return m_instance; } }

    private void Awake()
    {
        // The last SoundManager to wake becomes Instance.
        m_instance = this;
    }

    void Start()
    {
        // Fixed here: a music master of 0.5 at Start with a track volume of 0.8 keeps 0.4 as the
        // fade-in target.
        defaultBGSVolume = defaultBGMusic.ProcessedVolume;
    }

    public AudioSource GetSFXAudioSource()
    {
        return m_sfxManager.GetAudioSource();
    }

    public AudioSource GetBGMAudioSource()
    {
        return m_bgmManager.GetAudioSource();
    }

    public void BeginBGM()
    {
        // Only the first call starts the default music; later calls return at once.
        if(beganBGM == true)
        {
            return;
        }
        beganBGM = true;
        TransitionBGM(defaultBGMusic);
    }

    public void TransitionBGM(BGMusicObject bgmusic)
    {
        m_bgmManager.ChangeBGM(bgmusic);
    }

    /// <summary>
    /// Fades the background music out, or back in to its default volume
    /// </summary>
    /// <param name="decrease"></param>
    public void FadeBGMusic(bool decrease)
    {
        Debug.Log("FADE " + (decrease ? "DECREASE" : "INCREASE"));
        // Stops a running fade first, so an out fade and an in fade never push the same volume in
        // turn.
        if (audioFadeCoroutine != null) StopCoroutine(audioFadeCoroutine);
        audioFadeCoroutine = StartCoroutine(FadeSoundCoroutine(decrease));
    }

    IEnumerator FadeSoundCoroutine(bool decrease)
    {
        if (decrease == false)
        {
            while (bgm_AudioSource.volume < defaultBGSVolume)
            {
                // At the default speed of 2, going from 0 to a target of 0.5 takes about a quarter
                // of a second; the clamp stops the last step from overshooting the target.
                bgm_AudioSource.volume += Time.deltaTime * soundFadeSpeed;
                bgm_AudioSource.volume = Mathf.Clamp(bgm_AudioSource.volume, 0, defaultBGSVolume);
                yield return null;
            }
        }
        else
        {
            while (bgm_AudioSource.volume > 0)
            {
                bgm_AudioSource.volume -= Time.deltaTime * soundFadeSpeed;
                yield return null;
            }
        }
    }
}
