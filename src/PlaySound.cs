/*
 * Component that plays a sound-effect asset through whatever source that asset chooses.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    [SerializeField]
    private SFXObject sfx;

    public void PlayASound()
    {
        sfx.Play();
    }
}
