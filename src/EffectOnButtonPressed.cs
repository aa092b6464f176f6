/*
 * Base for press effects, where subclasses define what happens on press and on release.
 */
using UnityEngine;

public abstract class EffectOnButtonPressed : MonoBehaviour
{
    public abstract void OnPressed();
    public abstract void OnReleased();
}
