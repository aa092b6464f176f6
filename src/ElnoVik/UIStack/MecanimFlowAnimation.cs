/*
 * Plays screen transitions through an Animator by setting one of four named triggers and resetting
 * the other three. This class never calls EnterStart, EnterEnd, ExitStart or ExitEnd itself. The
 * base events fire only when outside code, such as an animation event on a clip, calls those
 * methods.
 */
using UnityEngine;

namespace ElnoVik.UIStack {
	public class MecanimFlowAnimation : FlowAnimation {

		[SerializeField]
		private Animator _targetAnimator;

		[SerializeField]
		private string _animatorEnterTrigger;
		[SerializeField]
		private string _animatorSkipToEnterTrigger;
		[SerializeField]
		private string _animatorExitTrigger;
		[SerializeField]
		private string _animatorSkipToExitTrigger;

		/// <summary>
		/// Example: if Exit set its trigger and the Animator has not consumed it yet, Enter resets
		/// it here, so the screen does not start exiting right after entering.
		/// </summary>
		public override void Enter() {
			_targetAnimator.SetTrigger(_animatorEnterTrigger);
			_targetAnimator.ResetTrigger(_animatorSkipToEnterTrigger);
			_targetAnimator.ResetTrigger(_animatorExitTrigger);
			_targetAnimator.ResetTrigger(_animatorSkipToExitTrigger);
		}

		public override void Exit() {
			_targetAnimator.ResetTrigger(_animatorEnterTrigger);
			_targetAnimator.ResetTrigger(_animatorSkipToEnterTrigger);
			_targetAnimator.SetTrigger(_animatorExitTrigger);
			_targetAnimator.ResetTrigger(_animatorSkipToExitTrigger);
		}

		public override void SkipToEnter() {
			_targetAnimator.ResetTrigger(_animatorEnterTrigger);
			_targetAnimator.SetTrigger(_animatorSkipToEnterTrigger);
			_targetAnimator.ResetTrigger(_animatorExitTrigger);
			_targetAnimator.ResetTrigger(_animatorSkipToExitTrigger);
		}

		public override void SkipToExit() {
			_targetAnimator.ResetTrigger(_animatorEnterTrigger);
			_targetAnimator.ResetTrigger(_animatorSkipToEnterTrigger);
			_targetAnimator.ResetTrigger(_animatorExitTrigger);
			_targetAnimator.SetTrigger(_animatorSkipToExitTrigger);
		}

		/// <summary>
		/// The null check covers an event that was never serialized and never had a listener added.
		/// </summary>
		public void EnterStart() {
			if(_onEnterStartCallback != null) {
				_onEnterStartCallback.Invoke();
			}
		}

		public void EnterEnd() {
			if(_onEnterEndCallback != null) {
				_onEnterEndCallback.Invoke();
			}
		}

		public void ExitStart() {
			if(_onExitStartCallback != null) {
				_onExitStartCallback.Invoke();
			}
		}

		public void ExitEnd() {
			if(_onExitEndCallback != null) {
				_onExitEndCallback.Invoke();
			}
		}
	}
}
