/*
 * Shows one result row by filling the image with the given colour and the label with the given
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultBlock : MonoBehaviour
{
	[SerializeField] Text textLabel;
	[SerializeField] Image colorImg;

	public void SetValues (Color colorToSet, string newText)
	{
		colorImg.color = colorToSet;
		textLabel.text = newText;
	}
}
