/*
 * Plays one of two serialized sound effects, a swoosh or a pop.
 */
using UnityEngine;

public class InGameTutAudio : MonoBehaviour
{
	[SerializeField] SFXObject swoosh;
	[SerializeField] SFXObject popSFX;

	public void PlayWoosh ()
	{
		swoosh.Play ();
	}

	public void PlayPop()
    {
		popSFX.Play ();
    }
}
