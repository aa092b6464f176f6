/*
 * Forwards a string to Unity's Debug.Log through a public instance method.
 */
using UnityEngine;

public class UILogger : MonoBehaviour
{
  #region public_methods
  public void Log(string str)
  {
    Debug.Log(str);
  }
  #endregion

  #region private_methods
  #endregion
}
