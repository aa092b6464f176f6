/*
 * Plays one of three serialized sound effects on request: a swoosh, a pop or an error cue.
 */
using UnityEngine;

public class InternetPlaqueSounds : MonoBehaviour
{
	[SerializeField] SFXObject swoosh;
	[SerializeField] SFXObject popSFX;
    [SerializeField] SFXObject errorCue;
	
	public void PlayWoosh ()
	{
		swoosh.Play ();
	}

	public void PlayPop()
    {
		popSFX.Play ();
    }

    public void PlayError()
    {
        errorCue.Play();
    }
}
