/*
 * Base component for a screen's show and hide transitions, driven by a stack manager that calls
 * Enter, Exit, SkipToEnter or SkipToExit on it. It holds four inspector-serialized UnityEvents
 * that mark the start and end of entering and exiting. Subclasses decide when to invoke them, and
 * the add/remove methods let code subscribe at runtime.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ElnoVik.UIStack {
	public abstract class FlowAnimation : MonoBehaviour {

		[SerializeField]
		protected UnityEvent _onEnterStartCallback;
		[SerializeField]
		protected UnityEvent _onEnterEndCallback;
		[SerializeField]
		protected UnityEvent _onExitStartCallback;
		[SerializeField]
		protected UnityEvent _onExitEndCallback;

		/// <summary>
		/// Subclasses implement the four transitions. SimpleFlowAnimation raises no events from its
		/// SkipTo methods, so listeners cannot rely on a skip being reported.
		/// </summary>
		public abstract void Enter();
		public abstract void Exit();
		public abstract void SkipToEnter();
		public abstract void SkipToExit();

		/// <summary>
		/// Each add/remove method creates its event when the field is null, so registering works
		/// even if none was serialized. Removing from a freshly created event finds no listener and
		/// changes nothing.
		/// </summary>
		public void OnEnterStartCallbackAddListener(UnityAction listener) {
			if(_onEnterStartCallback == null) {
				_onEnterStartCallback = new UnityEvent();
			}
			_onEnterStartCallback.AddListener(listener);
		}
		public void OnEnterStartCallbackRemoveListener(UnityAction listener) {
			if(_onEnterStartCallback == null) {
				_onEnterStartCallback = new UnityEvent();
			}
			_onEnterStartCallback.RemoveListener(listener);
		}

		public void OnEnterEndCallbackAddListener(UnityAction listener) {
			if(_onEnterEndCallback == null) {
				_onEnterEndCallback = new UnityEvent();
			}
			_onEnterEndCallback.AddListener(listener);
		}
		public void OnEnterEndCallbackRemoveListener(UnityAction listener) {
			if(_onEnterEndCallback == null) {
				_onEnterEndCallback = new UnityEvent();
			}
			_onEnterEndCallback.RemoveListener(listener);
		}

		public void OnExitStartCallbackAddListener(UnityAction listener) {
			if(_onExitStartCallback == null) {
				_onExitStartCallback = new UnityEvent();
			}
			_onExitStartCallback.AddListener(listener);
		}
		public void OnExitStartCallbackRemoveListener(UnityAction listener) {
			if(_onExitStartCallback == null) {
				_onExitStartCallback = new UnityEvent();
			}
			_onExitStartCallback.RemoveListener(listener);
		}

		public void OnExitEndCallbackAddListener(UnityAction listener) {
			if(_onExitEndCallback == null) {
				_onExitEndCallback = new UnityEvent();
			}
			_onExitEndCallback.AddListener(listener);
		}
		public void OnExitEndCallbackRemoveListener(UnityAction listener) {
			if(_onExitEndCallback == null) {
				_onExitEndCallback = new UnityEvent();
			}
			_onExitEndCallback.RemoveListener(listener);
		}
	}
}
