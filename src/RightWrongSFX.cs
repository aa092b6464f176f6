/*
 * Plays one of four serialized sound effects on request: a swoosh, a right cue, a wrong cue or a
 * pop.
 */
using UnityEngine;
using UnityEngine.Events;

public class RightWrongSFX : MonoBehaviour
{
	[SerializeField] SFXObject swoosh;
	[SerializeField] SFXObject rightSFX;
	[SerializeField] SFXObject wrongSFX;
	[SerializeField] SFXObject pop;

	public void PlayWoosh ()
	{
		swoosh.Play ();
	}

	public void PlayRight ()
	{
		rightSFX.Play ();
	}

	public void PlayWrong ()
	{
		wrongSFX.Play ();
	}

	public void PlayPop ()
	{
		pop.Play ();
	}
}
