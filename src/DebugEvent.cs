/*
 * Writes a given string to the Unity console, wrapped in cyan rich-text color tags.
 */
using UnityEngine;

public class DebugEvent : MonoBehaviour  
{
    public void DebugAnEvent(string log)
    {
        Debug.Log($"<color=cyan>{log}</color>");
    }
}
