/*
 * Public parameterless methods that switch this object on or off, or raise the onAnimAppear and
 * onAnimDisappear events for their listeners.
 */
using UnityEngine;
using UnityEngine.Events;

public class GenericAnimationEvents : MonoBehaviour {

    public void DeactivateGameObject (){
		gameObject.SetActive (false);
	}

	public void ActivateGameObject (){
		gameObject.SetActive (true);
	}

	public UnityEvent onAnimDisappear = new UnityEvent ();

    public void InvokeOnDisappear ()
	{
		onAnimDisappear.Invoke ();
	}

	public UnityEvent onAnimAppear = new UnityEvent ();

	public void InvokeOnAppear ()
	{
		onAnimAppear.Invoke ();
	}
}
