/*
 * Serializable float range that maps a 0..1 fraction to a value in it, maps a value back to a
 * clamped fraction, and picks random values inside it.
 */
using System;
using UnityEngine;

[Serializable]
public struct MinMaxValues
{
    public float min;
    public float max;
    public float difference { get { return max - min; } }

    public MinMaxValues(float min, float max)
    {
        this.min = min;
        this.max = max;
    }

    public float Evaluate_UsingDifference(float t)
    {
        // t is not clamped, so t of 2 gives a value past max.
        return min + difference * t;
    }

    public float GetT(float value)
    {
        if (value < min)
        {
            return 0.0f;
        }
        if (value > max)
        {
            return 1.0f;
        }
        else
        {
            // Example: min 2, max 6, value 3 gives 1 / 4 = 0.25.
            return (value - min) / (max - min);
        }
    }
    public float GetRandomInRange()
    {
        return UnityEngine.Random.Range(min, max);
    }
}
