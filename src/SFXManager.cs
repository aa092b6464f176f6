using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out idle audio sources for sound effects, creating a new one when all are busy.
/// </summary>
public class SFXManager : MonoBehaviour
{
    [SerializeField]
    private List<AudioSource> aSource = new List<AudioSource>();

    /// <summary>
    /// A source that is not playing can be reused. This includes one that is paused or has just
    /// been configured but not yet started.
    /// </summary>
    public AudioSource GetAudioSource()
    {
        for (int i = 0; i < aSource.Count; i++)
        {
            if (!aSource[i].isPlaying)
            {
                return aSource[i];
            }
        }

        // The pool grows without limit, and each new source is a root object with no parent.
        GameObject newAudioSourceObj = new GameObject("AudioSource (" + aSource.Count + ")");
        AudioSource newAudioSource = newAudioSourceObj.AddComponent<AudioSource>();
        newAudioSource.playOnAwake = false;
        aSource.Add(newAudioSource);
        return newAudioSource;
    }
}
