/*
 * Shows or hides one child object by toggling its active state. Enter and Exit raise their start
 * and end events around the toggle, both within the same call. The SkipTo methods toggle without
 * raising any event.
 */
using UnityEngine;

namespace ElnoVik.UIStack {
	public class SimpleFlowAnimation : FlowAnimation {

		[SerializeField]
		private GameObject _targetChild;

		public override void Enter() {
			if(_onEnterStartCallback != null) {
				_onEnterStartCallback.Invoke();
			}
			_targetChild.gameObject.SetActive(true);
			if(_onEnterEndCallback != null) {
				_onEnterEndCallback.Invoke();
			}
		}

		public override void Exit() {
			if(_onExitStartCallback != null) {
				_onExitStartCallback.Invoke();
			}
			_targetChild.gameObject.SetActive(false);
			if(_onExitEndCallback != null) {
				_onExitEndCallback.Invoke();
			}
		}

		public override void SkipToEnter() {
			_targetChild.gameObject.SetActive(true);
		}

		public override void SkipToExit() {
			_targetChild.gameObject.SetActive(false);
		}
	}
}
