using UnityEngine;
using Vuforia;

/// <summary>
/// Turns Vuforia back on every frame, so anything that disables it is undone by the next frame.
/// </summary>
public class ConstatlyTurnOnVuforia : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        VuforiaBehaviour.Instance.enabled = true;
	}
}
