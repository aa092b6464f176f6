/*
 * Lets the player step the round length by timeIncreaseInterval within minTime and maxTime. The
 * value is read from and written to GameplayManager and shown as a whole number. A press at a
 * limit plays the error sound and changes nothing; otherwise the click sound plays and the clamped
 * value is stored and displayed.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundDurationComponent : MonoBehaviour
{
  #region params
  [SerializeField]
  private Text _roundDuration;
  [SerializeField]
  private GameplayManager gameManager;
  [SerializeField]
  private Button _moreButton;
  [SerializeField]
  private Button _lessButton;
  [SerializeField]
  private SFXObject clickSFX;
  [SerializeField]
  private SFXObject errorSFX;
  [SerializeField]
  private float maxTime = 120;
  [SerializeField]
  private float minTime = 30;
  [SerializeField]
  private float timeIncreaseInterval = 30;
  #endregion

  #region public_methods
  public  void Redecorate()
  {
    // The "0" format rounds to a whole number with no decimals.
    _roundDuration.text = gameManager.GameTime.ToString("0");
  }

  public void RaiseTime()
  {
    float time = gameManager.GameTime;
    // The limit test reads the current value, not the new one, so an overshooting step is clamped:
    // with the defaults, 100 + 30 = 130 becomes 120.
    if (isAtUpperLimit())
    {
      errorSFX.Play();
      return;
    }
    clickSFX.Play();
    time += timeIncreaseInterval;
    time = Mathf.Clamp(time, minTime, maxTime);
    _roundDuration.text = time.ToString("0");
    gameManager.SetTime(time);
  }
  #endregion

  #region private_methods
  bool isAtThreshold()
  {
    return isAtLowerLimit() || isAtUpperLimit();
  }
  bool isAtUpperLimit()
  {
    return gameManager.GameTime >= maxTime;
  }
  bool isAtLowerLimit()
  {
    return gameManager.GameTime <= minTime;
  }
  void DoButtonChecks()
  {
  }

  public void DecreaseTime()
  {
    float time = gameManager.GameTime;
    // Example with the defaults: 45 - 30 = 15 is clamped up to 30, and a value already at or below
    // 30 is rejected.
    if (isAtLowerLimit())
    {
      errorSFX.Play();
      return;
    }
    clickSFX.Play();
    time -= timeIncreaseInterval;
    time = Mathf.Clamp(time, minTime, maxTime);
    _roundDuration.text = time.ToString("0");
    gameManager.SetTime(time);
  }
  #endregion
}
