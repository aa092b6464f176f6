/*
 * While listening, counts how long the device's z acceleration, passed through
 * Utilities.ClampedValue1, stays strictly between -0.4 and 0.4 during the OnHead tutorial stage.
 * After timeToHaveInHead seconds in a row (2.5 by default) it raises OnHadOnForehead and stops
 * listening; any frame outside the band resets the count.
 */
using UnityEngine;
using UnityEngine.Events;

public class PhoneForehead : MonoBehaviour
{
	public bool listen = false;

	public UnityEvent OnHadOnForehead;

	public TutorialAnimatedEvents tutorialAnimatedEvents;

	public float timeToHaveInHead = 2.5f;

	[SerializeField] float timeInForehead;

	float finalAcceleration;

	void Update ()
	{
		if (!listen)
			return;

		finalAcceleration = Input.acceleration.z;

		if (Utilities.ClampedValue1 (finalAcceleration) > -0.4f &&
		    Utilities.ClampedValue1 (finalAcceleration) < 0.4f &&
		    tutorialAnimatedEvents.currentStage == TutorialStage.OnHead)
        {
			timeInForehead += Time.deltaTime;

			if (timeInForehead >= timeToHaveInHead)
            {
				OnHadOnForehead.Invoke ();
				timeInForehead = 0;
				StopListening ();
			}
        }
        else
        	timeInForehead = 0;
	}

	public void StartListening ()
	{
		listen = true;
	}

	public void StopListening ()
	{
		listen = false;
        timeInForehead = 0;
	}
}
