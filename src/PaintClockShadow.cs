/*
 * Unity component whose OnEnable callback contains no statements.
 */
using UnityEngine;

public class PaintClockShadow : MonoBehaviour {

  void OnEnable () {
		
	}
}
