using UnityEngine;

/// <summary>
/// Attached to an Animator state; it only logs when that state is entered and exited.
/// </summary>
public class BigClockAppear : StateMachineBehaviour
{
    // Este método se llama cuando se entra en el estado
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Entro del estado BigClockAppear");
    }

    // Este método se llama cuando se sale del estado
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Debug.Log("Salió del estado BigClockAppear");
    }
}
