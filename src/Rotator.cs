/*
 * Spins the object about its local Z axis at speed degrees per second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float speed = 180f;

    void Update()
    {
        gameObject.transform.Rotate(0, 0, speed * Time.deltaTime);
    }
}
