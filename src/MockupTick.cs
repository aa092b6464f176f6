/*
 * Fires the animator's tick trigger once every theshold seconds, but only while the scroll snap
 * rests on desiredTickIndex.
 */
using UnityEngine;

public class MockupTick : MonoBehaviour
{
    private const string TICK_TRIGGER = "tick";
    [SerializeField] private Animator m_animator;
    [SerializeField] private ScrollRectSnap scrollRectSnap;
    [SerializeField] private float theshold = 10;

    [SerializeField] private int desiredTickIndex = 4;

    void Update()
    {
        if (scrollRectSnap.minButtonNum != desiredTickIndex)
        {
            return;
        }

        t += Time.deltaTime;
        if (t >= theshold)
        {
            // Subtracting keeps the leftover time, so t=10.3 with theshold 10 leaves 0.3.
            t -= theshold;
            m_animator.SetTrigger(TICK_TRIGGER);
            Debug.Log("TICK");
        }
    }

    private float t;
}
