/*
 * Connects a UI slider to a master volume. On enable it shows the current music or sound-effect
 * value, chosen by isBGM. Its two handlers pass slider changes to AudioControlMaster, which
 * notifies listeners and stores the value.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    [SerializeField]
    private Slider m_slider;
    [SerializeField]
    private bool isBGM;


    private AudioControlMaster audioControl;

    private void OnEnable()
    {
        audioControl = AudioControlMaster.Instance;
        // Read on every enable, so the slider reflects changes made while it was hidden.
        m_slider.value = isBGM ? audioControl.BGMVolume : audioControl.SFXVolume;
    }

    public void OnBGMChange(float value)
    {
        audioControl.ChangeBGMVolume(value);
    }
    public void OnSFXChange(float value)
    {
        audioControl.ChangeSFXVolume(value);
    }
}
