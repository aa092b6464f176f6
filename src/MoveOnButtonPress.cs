/*
 * Shifts a UI element by a fixed offset while pressed and returns it on release, relative to the
 * anchored position captured in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoveOnButtonPress : EffectOnButtonPressed
{
	[SerializeField] Vector2 offset = new Vector2 (0, 1);
	Vector2 initialPosition;
	RectTransform rectTransform;

	void Awake ()
	{
		rectTransform = GetComponent<RectTransform> ();
	}

	void Start ()
	{
		initialPosition = rectTransform.anchoredPosition;
	}

	public override void OnPressed ()
	{
		// Adds the offset to the stored rest position rather than the current one, so repeated
		// presses never drift.
		rectTransform.anchoredPosition = initialPosition + offset;
	}

	public override void OnReleased ()
	{
		rectTransform.anchoredPosition = initialPosition;		
	}
}
