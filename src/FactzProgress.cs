using UnityEngine;

/// <summary>
/// Marks the object that holds the facts progress view.
/// </summary>
public class FactzProgress : MonoBehaviour {
}
