/*
 * Open sets the Animator bool "shouldAppear" to true and Close sets it to false; the Animator
 * controller decides what each value shows.
 */
using UnityEngine;

public class RoundCanvasController : MonoBehaviour
{
  [SerializeField]
  private Animator m_animator;

  public void Open()
  {
    m_animator.SetBool("shouldAppear", true);
  }

  public void Close()
  {
    m_animator.SetBool("shouldAppear", false);
  }
}
