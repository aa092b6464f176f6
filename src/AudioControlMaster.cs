/*
 * Keeps the music and sound-effect master volumes in one lazily created shared instance, which
 * loads both from PlayerPrefs the first time Instance is read. ChangeBGMVolume and ChangeSFXVolume
 * store the new value, notify subscribers through OnBGMVolumeChange or OnSFXVolumeChange, and then
 * write it to PlayerPrefs. WriteSavedData writes both values and flushes PlayerPrefs. Audio assets
 * and components scale their own volumes by BGMVolume or SFXVolume, and they follow changes by
 * subscribing to the events.
 */
using UnityEngine;

public class AudioControlMaster
{
    private const string BGM_VOLUME_STRING = "BGM_VOLUME";
    private const string SFX_VOLUME_STRING = "SFX_VOLUME";

    private float m_bgmVolume;
    private float m_sfxVolume;

    public float BGMVolume { get { return m_bgmVolume; } }
    public float SFXVolume { get { return m_sfxVolume; } }

    public delegate void OnVolumeEvent(float newVolume);
    public OnVolumeEvent OnBGMVolumeChange;
    public OnVolumeEvent OnSFXVolumeChange;

    private static AudioControlMaster instance = null;
    /// <summary>
    /// Serializes the null check in Instance so that threads reading it at the same moment still
    /// create only one object.
    /// </summary>
    private static readonly object padlock = new object();

    /// <summary>
    /// Private, so the only instance is the one Instance creates; volumes are loaded here, so the
    /// first caller already sees the stored values.
    /// </summary>
    private AudioControlMaster()
    {
        Setup();
    }

    public static AudioControlMaster Instance
    {
        get
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new AudioControlMaster();
                }
                return instance;
            }
        }
    }

    private void Setup()
    {
        LoadVolumes();
    }

   
     public void ChangeSFXVolume(float newVolume)
    {
        m_sfxVolume = newVolume;
        // Subscribers get the new value before it is written to PlayerPrefs; the write is not
        // flushed to disk until WriteSavedData runs.
        if (OnSFXVolumeChange != null)
        {
            OnSFXVolumeChange(m_sfxVolume);
        }
		
		SaveSFXVolume();
    }
    
    public void ChangeBGMVolume(float newVolume)
    {
        m_bgmVolume = newVolume;
        if (OnBGMVolumeChange != null)
        {
            OnBGMVolumeChange(m_bgmVolume);
        }
		
		SaveBGMVolume();
    }

    private void LoadVolumes()
    {
        LoadBGMVolume();
        LoadSFXVolume();
    }

    private float LoadBGMVolume()
    {
        // A missing key returns 1, so with no saved setting the volume is full.
        m_bgmVolume = PlayerPrefs.GetFloat(BGM_VOLUME_STRING, 1f);

        if (OnBGMVolumeChange != null)
        {            
            Debug.Log("Called OnBGMVolumeChanged to: " + m_bgmVolume);
            OnBGMVolumeChange(m_bgmVolume);
        }
        return m_bgmVolume;
    }

    private float LoadSFXVolume()
    {
        m_sfxVolume = PlayerPrefs.GetFloat(SFX_VOLUME_STRING, 1f);
        if (OnSFXVolumeChange != null)
        {
            OnSFXVolumeChange(m_sfxVolume);
        }
        return m_sfxVolume;
    }

    private void SaveVolumes()
    {
        SaveBGMVolume();
        SaveSFXVolume();
        PlayerPrefs.Save();
    }
    private void SaveBGMVolume()
    {
        PlayerPrefs.SetFloat(BGM_VOLUME_STRING, m_bgmVolume);
    }
    private void SaveSFXVolume()
    {
        PlayerPrefs.SetFloat(SFX_VOLUME_STRING, m_sfxVolume);
    }

    /// <summary>
    /// SetFloat alone leaves values pending in PlayerPrefs; the Save call here is what commits
    /// them.
    /// </summary>
    public void WriteSavedData()
    {
        SaveVolumes();
        PlayerPrefs.Save();
    }
}
