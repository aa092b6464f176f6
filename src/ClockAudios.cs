/*
 * Exposes public methods that play the clock's four SFXObject sounds.
 */
using UnityEngine;

public class ClockAudios : MonoBehaviour
{
    [SerializeField]private SFXObject swoosh;
    [SerializeField]private SFXObject clockAnimSFX;
    [SerializeField]private SFXObject clockTick;
    [SerializeField]private SFXObject timesUpSFX;
    public bool tickSounds;

    public ClockAudios()
    {
        tickSounds = true;
    }

    public void PlaySwoosh()
    {
        swoosh.Play();
    }

    public void PlayClockAnimSFX()
    {
        clockAnimSFX.Play();
    }

    public void ClockTick()
    {
        // tickSounds starts true, and ClockTick stays silent while it is false.
        if (!tickSounds)
            return;
        clockTick.Play();
    }

    public void PlayTimesUp()
    {
        timesUpSFX.Play();
    }
}
