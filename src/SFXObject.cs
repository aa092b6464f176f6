/*
 * Adds an inspector loop flag and a clip hook that each sound-effect asset implements.
 */
using UnityEngine;

public abstract class SFXObject : AudioObject
{
    [SerializeField]
    private bool m_shouldLoop;
    public bool ShouldLoop { get { return m_shouldLoop; } }

    protected abstract AudioClip GetAudioClip();
}
